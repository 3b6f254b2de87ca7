using System;
using System.Net;
using System.Xml;
using System.IO;
using System.Text;
using System.Configuration;
using System.Web;
namespace Lorvanex.Modules
{
    public static class License
    {
        public static Boolean ValidateKey()
        {
            Boolean result = false;
            string host = HttpContext.Current.Request.Url.Host.ToLower();
            if (host == "127.0.0.1")
            {
                result = true;
            }
            else
            {
                // With no "license" setting the remote call is skipped entirely and result stays
                // false.
                if (ConfigurationManager.AppSettings["license"] != null)
                {
                    string license = ConfigurationManager.AppSettings["license"];
                    string responseString;
                    
                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create("http://validate.licensing.example/");
                    req.Referer = HttpContext.Current.Request.Url.ToString();
                    req.ContentType  = "application/x-www-form-urlencoded";
                    req.ContentLength = license.Length;
                    req.Method = "post";
                    
                    
                    
                    Stream s = req.GetRequestStream();
                    // UTF8Encoding(false) writes no byte-order mark, so the body begins directly
                    // with the key.
                    StreamWriter writer = new StreamWriter(s, new UTF8Encoding(false));

                    // The raw setting value is the whole body, sent without a field name or URL
                    // encoding.
                    writer.Write(license, 0, license.Length);
                    writer.Close();
                    s.Close();

                    // GetResponse throws a WebException on network failure or a non-success
                    // status, and nothing here catches it.
                    HttpWebResponse resp = (HttpWebResponse)req.GetResponse();
                    Stream sp = resp.GetResponseStream();
                    StreamReader readStream = new StreamReader(sp, Encoding.UTF8);
                    
                    

                    responseString = readStream.ReadToEnd();

                    readStream.Close();
                    sp.Close();
                    
                    

                    XmlDocument doc = new XmlDocument();
                    // With a null resolver the parser does not fetch external DTDs or entities
                    // referenced by the reply.
                    doc.XmlResolver = null;
                    doc.LoadXml(responseString);
                    // Matches a result element directly under a response element at any depth,
                    // taking the first one in document order.
                    XmlNode node = doc.SelectSingleNode("//response/result");
                    if (node != null)
                    {
                        // Only the exact text "0" is accepted; for example " 0" or "1" falls
                        // through and result stays false.
                        switch (node.InnerText)
                        {
                            case "0":
                                // License OK
                                result = true;
                                break;
                        }

                        node = null;
                    }
                    doc = null;

                }
            }
            return result;
        }
    }
}
