/*
 * Translates text through the Baidu translation HTTP API, reading the app id and key from Unity
 * PlayerPrefs. Each request sends a GET URL carrying the text, the source and target codes, the
 * app id, a random salt and a sign: an MD5 hex digest of app id, text, salt and key. The JSON
 * reply is parsed, and the first trans_result entry's dst string is returned. Translate maps the
 * language names it is given, checks the settings first and returns the input unchanged on any
 * failure. Translate2En is fixed to zh to en and lets exceptions reach its caller.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using Newtonsoft.Json.Linq;

namespace ELLEDEX
{
    public class TranslateBaidu
    {
        public static string AppId
        {
            // The value is stored under the Baidu_AppId key and comes back as an empty string
            // until something sets it, which HasConfig counts as missing.
            get { return PlayerPrefs.GetString("Baidu_AppId", ""); }
            set { PlayerPrefs.SetString("Baidu_AppId", value); }
        }

        public static string SecretKey
        {
            get { return PlayerPrefs.GetString("Baidu_SecretKey", ""); }
            set { PlayerPrefs.SetString("Baidu_SecretKey", value); }
        }

        public static bool HasConfig
        {
            // Both values must be non-empty. Translate checks this before building any request.
            get { return !string.IsNullOrEmpty(AppId) && !string.IsNullOrEmpty(SecretKey); }
        }
        
        // 语言代码转换方法
        private static string ConvertLanguageCode(string i2Code)
        {
            // The keys mix short codes such as "ja" with English names such as "Spanish", and both
            // map to the API's codes, e.g. "ja" gives "jp" and "Spanish" gives "spa".
            switch (i2Code)
            {
                case "zh-CN": return "zh";      // 中文简体
                case "zh-TW": return "cht";     // 中文繁体
                case "zh": return "zh";         // 中文
                case "en": return "en";         // 英语
                case "ja": return "jp";         // 日语
                case "ko": return "kor";        // 韩语
                case "fr": return "fra";        // 法语
                case "de": return "de";         // 德语
                case "ru": return "ru";         // 俄语
                case "Spanish": return "spa";   // 西班牙语
                case "Portuguese": return "pt"; // 葡萄牙语
                case "Italian": return "it";    // 意大利语
                case "Vietnamese": return "vie";// 越南语
                case "Thai": return "th";       // 泰语
                case "Indonesian": return "id"; // 印尼语
                case "Arabic": return "ara";    // 阿拉伯语
                case "Hindi": return "hi";      // 印地语
                default: 
                    Debug.LogWarning($"Unknown language code: {i2Code}, using original");
                    // An unmapped value is passed through lowercased, e.g. "German" becomes
                    // "german". A null value throws here, and inside Translate that is caught and
                    // the text is returned.
                    return i2Code.ToLower();
            }
        }

        /// <summary>
        /// Unlike Translate, this does not check HasConfig or error_code. A network, timeout or
        /// parsing failure throws to the caller.
        /// </summary>
        public static string Translate2En(string q)
        {
            //翻译文本q：
            //源语言from简体中文： zh
            string from = "zh"; //见百度翻译开发文档的语言列表
            //目标语言to英语：english
            string to = "en"; //见百度翻译开发文档的语言列表

            System.Random random = new System.Random();
            // The salt is a decimal string from 0 to 99999. The sign must be built from the same
            // salt string that goes into the URL.
            string salt = random.Next(100000).ToString();
            // The sign is hashed in the order app id, text, salt, key, using the raw text. The URL
            // carries only the encoded form of that text.
            string sign = EncryptString(AppId + q + salt + SecretKey);

            #region 构造http请求
            string url = "http://api.fanyi.baidu.com/api/trans/vip/translate?";
            url += "q=" + System.Web.HttpUtility.UrlEncode(q);
            url += "&from=" + from;
            url += "&to=" + to;
            url += "&appid=" + AppId;
            url += "&salt=" + salt;
            url += "&sign=" + sign;

            System.Net.HttpWebRequest webRequest = WebRequest.Create(url) as System.Net.HttpWebRequest;
            webRequest.Method = "GET";
            webRequest.ContentType = "text/html;charset=UTF-8";
            webRequest.UserAgent = null;
            // The timeout is in milliseconds, so GetResponse throws a WebException after 6 seconds
            // without a reply.
            webRequest.Timeout = 6000;
            #endregion

            #region 获取http响应
            // The using declarations close the response, stream and reader even when reading throws.
            using var httpResponse = webRequest.GetResponse();
            using var stream = httpResponse.GetResponseStream();
            using StreamReader sr = new StreamReader(stream, Encoding.GetEncoding("utf-8"));  //创建一个stream流
            string responseContent = sr.ReadToEnd();
            sr.Close();
            stream.Close();

            #endregion

            #region 解析响应结果
            JObject jsonObj = JObject.Parse(responseContent);
            // Only the first element of trans_result is read. A reply without that array makes
            // this indexing throw.
            var result = jsonObj["trans_result"][0]["dst"]; // 直接从响应结果中取值
            #endregion

            return result.ToString();
        }

        /// <summary>
        /// Returns the MD5 of the string's UTF-8 bytes as 32 lowercase hex characters, two per
        /// byte, e.g. byte 0x0A gives "0a". Both translate methods use it for the sign.
        /// </summary>
        public static string EncryptString(string str)
        {
            MD5 md5 = MD5.Create();
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            byte[] result = md5.ComputeHash(bytes);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < result.Length; i++)
            {
                sb.Append(result[i].ToString("x2"));
            }
            return sb.ToString();
        }

        // 添加支持源语言的翻译方法
        public static string Translate(string text, string sourceLanguage, string targetLanguage)
        {
            // Null or empty text is returned as is, without a request.
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            if (!HasConfig)
            {
                // Without settings no request is sent, and the original text is returned after the
                // log entry.
                Debug.LogError("请在 Unity 菜单【Tools / Baidu翻译设置】填写 APP ID 和 密钥");
                return text;
            }

            try
            {
                // 转换源语言和目标语言代码为百度翻译API格式
                string fromLang = ConvertLanguageCode(sourceLanguage);
                string toLang = ConvertLanguageCode(targetLanguage);

                System.Random random = new System.Random();
                string salt = random.Next(100000).ToString();
                string sign = EncryptString(AppId + text + salt + SecretKey);

                #region 构造http请求
                string url = "http://api.fanyi.baidu.com/api/trans/vip/translate?";
                url += "q=" + WWW.EscapeURL(text);
                url += "&from=" + fromLang;
                url += "&to=" + toLang;
                url += "&appid=" + AppId;
                url += "&salt=" + salt;
                url += "&sign=" + sign;

                System.Net.HttpWebRequest webRequest = WebRequest.Create(url) as System.Net.HttpWebRequest;
                webRequest.Method = "GET";
                webRequest.ContentType = "text/html;charset=UTF-8";
                webRequest.Timeout = 6000;
                #endregion

                #region 获取http响应
                using (var httpResponse = webRequest.GetResponse())
                {
                    using (var stream = httpResponse.GetResponseStream())
                    {
                        using (StreamReader sr = new StreamReader(stream, Encoding.UTF8))
                        {
                            string responseContent = sr.ReadToEnd();

                            #region 解析响应结果
                            JObject jsonObj = JObject.Parse(responseContent);
                            
                            // 检查是否有错误信息
                            if (jsonObj["error_code"] != null)
                            {
                                // An error reply carries error_code and error_msg instead of
                                // trans_result. The code logs both and returns the original text.
                                Debug.LogError($"Baidu Translation Error: {jsonObj["error_code"]} - {jsonObj["error_msg"]}");
                                return text;
                            }

                            var result = jsonObj["trans_result"][0]["dst"].ToString();
                            Debug.Log($"Baidu Translate: {text} from {fromLang} to {toLang} result: {result}");
                            return result;
                            #endregion
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Every exception ends here, so the caller gets back the untranslated input, the
                // same value the other failure paths return.
                Debug.LogError($"Baidu Translation Failed: {ex.Message}");
                return text;
            }
        }
    }
}
