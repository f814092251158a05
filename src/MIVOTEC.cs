/*
 * Downloads a per-symbol text file over FTP and hands back part of it as an unmanaged UTF-16
 * string. GetMIVOTEC builds the URL from an environment variable or a default base, followed by
 * the symbol and a fixed suffix. It reads the reply as UTF-8, finds the first two commas and
 * copies everything after the second into newly allocated memory.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using System.Runtime.InteropServices;

namespace MIVOTEC
{
    public class MIVOTEC
    {
        public static int Add(int left, int right)
        {
            return left + right;
        }
        public static string TestString()
        {
            return "abcdefg";
        }
        public static unsafe char* TestString2()
        {
            char* b = null;
            string c = "abcdefg";
            // The caller owns this HGlobal memory and must release it with Marshal.FreeHGlobal.
            b = (char*)Marshal.StringToHGlobalUni(c);
            return b;
        }
        public static unsafe char* GetMIVOTEC([MarshalAs(UnmanagedType.LPWStr)] string symb)
        {
            char* b = null;
            string user = "FTP_USER_PLACEHOLDER";
            string pass = "FTP_PASSWORD_PLACEHOLDER";
            string urln = Environment.GetEnvironmentVariable("MIVOTEC_FTP_URL") ?? "ftp://203.0.113.10:4000/";
            // For symbol ABC the requested path ends in ABC_actuelexec.txt.
            urln += symb;
            urln += "_actuelexec.txt";

            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new Uri(urln));
            request.Method = WebRequestMethods.Ftp.DownloadFile;
            request.Credentials = new NetworkCredential(user, pass);

            FtpWebResponse response = (FtpWebResponse)request.GetResponse();

            Stream responseStream = response.GetResponseStream();
            StreamReader reader = new StreamReader(responseStream, Encoding.UTF8);
            string ss;
            try
            {
                ss = reader.ReadToEnd();
            }
            finally
            {
                reader.Close();
                response.Close();
            }

            string te = ",";
            // With fewer than two commas, IndexOf returns -1 and a null pointer is returned.
            int pos1 = ss.IndexOf(te);
            if (pos1 < 0) return b;
            string s1 = ss.Substring(0, pos1);

            int pos2 = ss.IndexOf(te, pos1 + 1);
            if (pos2 < 0) return b;
            string s2 = ss.Substring(pos1 + 1, pos2 - pos1 - 1);
            // The third field runs to the end of the text, so it keeps any later commas: "1,2,3,4"
            // gives "3,4".
            string s3 = ss.Substring(pos2 + 1, ss.Length - pos2 - 1);

            b = (char*)Marshal.StringToHGlobalUni(s3);
            return b;
        }
    }

}
