/*
 * Holds a product's code and name as two plain string properties.
 */
using System;

namespace ZalveRia.Model {
    public class Product
    {
        private string _code;
        private string _name;

        public string code {get=>_code;set=>_code=value;}

        public string name {get=>_name;set=>_name=value;}
    }
}
