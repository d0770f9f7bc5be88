/*
 * Holds a nullable Guid detailid, a nullable Guid orderitem and a remark string, each a plain
 * get/set over its own private field.
 */
using System;

namespace ZalveRia.Model {
    public class ItemDetail
    {
        private Nullable<Guid> _detailid;
        private Nullable<Guid> _orderitem;
        private string _remark;

        public Nullable<Guid> detailid {get=>_detailid;set=>_detailid=value;}

        public Nullable<Guid> orderitem {get=>_orderitem;set=>_orderitem=value;}

        public string remark {get=>_remark;set=>_remark=value;}
    }
}
