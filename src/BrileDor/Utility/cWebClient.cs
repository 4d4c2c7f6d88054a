/*
 * Extends WebClient so every request it creates carries a configurable timeout in milliseconds,
 * 120000 (2 minutes) unless changed. The value is read in GetWebRequest, so changing Timeout
 * affects only later requests.
 */
using System;
using System.Net;

namespace BrileDor.Utility
{
    public class cWebClient : WebClient
    {
        /// <summary>
        /// Time in milliseconds
        /// </summary>
        public int Timeout { get; set; }

        public cWebClient()
            :this(120000)
        {
        }

        public cWebClient(int timeout)
        {
            this.Timeout = timeout;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);
            if (request != null)
            {
                request.Timeout = this.Timeout;
            }
            return request;
        }
    }
}
