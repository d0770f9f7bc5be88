/*
 * Holds one customer record as a plain mutable data object; each public property reads and writes
 * its own backing field with no checks.
 */
using System;

namespace ZalveRia.Model {
    public class Customer
    {
        /// <summary>
        /// Both id and relatedduration are nullable, so they stay null until set, while
        /// deletionmark defaults to false.
        /// </summary>
        private Nullable<Guid> _id;
        private string _code;
        private string _name;
        private string _city;
        private bool _deletionmark;
        private Nullable<int> _relatedduration;
            
        public Nullable<Guid> id { get => _id; set => _id= value; }

        public string code {get=>_code;set=>_code=value;}

        public string name {get=>_name;set=>_name=value;}

        public string city {get=>_city;set=>_city=value;}

        public bool deletionmark {get=>_deletionmark;set=>_deletionmark=value;}

        public Nullable<int> relatedduration {get=>_relatedduration;set=>_relatedduration=value;}
    }
}
