/*
 * Holds an order header as get/set properties over private fields, and OrderView derives from it
 * without adding anything. Every Guid, DateTime and decimal value except orderid is nullable, so
 * an unset one reads as null. orderid is a plain Guid and reads as Guid.Empty until it is
 * assigned. amount is kept exactly as set, with no sum over order items here.
 */
using System;

namespace ZalveRia.Model {
    /// <summary>
    /// orderid is a plain Guid: Program.cs keeps the new ids in a List&lt;Guid&gt;.
    /// </summary>
    public class Orders
    {
        private Guid _orderid;
        private string _orderno;
        private Nullable<DateTime> _orderdate;
        private Nullable<Guid> _customer;
        private Nullable<Guid> _agent;
        private string _remark;
        private Nullable<decimal> _amount;
        private string _createdby;
        private Nullable<DateTime> _createddatetime;

        public Guid orderid {get=>_orderid;set=>_orderid=value;}

        public string orderno {get=>_orderno;set=>_orderno=value;}

        public Nullable<DateTime> orderdate {get=>_orderdate;set=>_orderdate=value;}

        public Nullable<Guid> customer {get=>_customer;set=>_customer=value;}

        public Nullable<Guid> agent {get=>_agent;set=>_agent=value;}

        public string remark {get=>_remark;set=>_remark=value;}

        public Nullable<decimal> amount {get=>_amount;set=>_amount=value;}

        public string createdby {get=>_createdby;set=>_createdby=value;}

        public Nullable<DateTime> createddatetime {get=>_createddatetime;set=>_createddatetime=value;}
    }

    public class OrderView : Orders
    {
    }
}
