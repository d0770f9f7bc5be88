/*
 * Parses a "key=value;key=value" string into a dictionary of trimmed entries, and splits a
 * "server" entry on ':' into host and port. For example, "server=localhost:6379;password=pw"
 * yields Host "localhost", Port 6379 and Password "pw". The properties look up lowercase keys with
 * the dictionary's default, case-sensitive comparer, so "Server=..." is stored but never read.
 */
using System;
using System.Collections.Generic;

namespace ZalveRia.Message
{
    public struct MessageServerConnectionString
    {
        private string connectionString;
        private Dictionary<string, string> parms;

        public MessageServerConnectionString(string connectionString)
        {
            this.connectionString = connectionString;
            this.parms = new Dictionary<string, string>();

            // RemoveEmptyEntries drops empty segments, such as the one left by a trailing ';'.
            foreach (string keyValue in this.connectionString.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
            {
                this.addParm(keyValue, '=');
            }
            if (this.getParm("server") != null)
            {
                // For "localhost:6379", part 0 becomes host and part 1 becomes port; any further
                // parts are ignored. If the string also contains host= or port=, Add throws on the
                // duplicate key.
                string[] serverInfo = this.parms["server"].Split(":".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (serverInfo.Length > 0)
                    this.addParm("host", serverInfo[0]);
                if (serverInfo.Length > 1)
                    this.addParm("port", serverInfo[1]);
            }
        }

        private void addParm(string keyValue, char separator)
        {
            if (keyValue == null)
                return;

            string[] param = keyValue.Split(new char[] { separator }, StringSplitOptions.RemoveEmptyEntries);
            // A segment that does not split into exactly two parts is ignored: "flag" gives one
            // part and "password=a=b" gives three.
            if (param.Length != 2)
                return;

            this.addParm(param[0], param[1]);
        }

        private void addParm(string key, string value)
        {
            if (key == null || value == null)
                return;

            // Dictionary.Add throws an ArgumentException when a key repeats after trimming.
            this.parms.Add(key.Trim(), value.Trim());
        }

        private string getParm(string key)
        {
            if (this.parms.ContainsKey(key))
                return this.parms[key];
            return null;
        }

        public string Host { get { return this.getParm("host"); } }
        /// <summary>
        /// Port is null when absent; non-numeric port text makes Convert.ToInt32 throw a
        /// FormatException on each read.
        /// </summary>
        public int? Port { get { return this.getParm("port") != null ? Convert.ToInt32(this.getParm("port")) : (int?)null; } }
        public string UserName { get { return this.getParm("username"); } }
        public string Password { get { return this.getParm("password"); } }
        public string Database { get { return this.getParm("database"); } }
    }
}
