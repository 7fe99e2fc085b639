/*
 * Shape of a web response: a success flag kept as text, plus string key-value data.
 */
using System.Collections.Generic;

namespace Common.Licensing.DataModels
{
    public class WebResponseBody
    {
        public string Success { get; set; }
        public Dictionary<string, string> Data { get; set; }
    }
}
