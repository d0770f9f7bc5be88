/*
 * Carries one order line as plain get/set properties over private fields: nullable Guid itemid and
 * orderid, a product string, and nullable decimal quantity, price and amount. amount is stored as
 * it is given, and nothing here works it out from quantity and price.
 */
using System;

namespace ZalveRia.Model {
    public class OrderItem
    {
        private Nullable<Guid> _itemid;
        private Nullable<Guid> _orderid;
        private string _product;
        private Nullable<decimal> _quantity;
        private Nullable<decimal> _price;
        private Nullable<decimal> _amount;

        public Nullable<Guid> itemid {get=>_itemid;set=>_itemid=value;}

        public Nullable<Guid> orderid {get=>_orderid;set=>_orderid=value;}

        public string product {get=>_product;set=>_product=value;}

        public Nullable<decimal> quantity {get=>_quantity;set=>_quantity=value;}

        public Nullable<decimal> price {get=>_price;set=>_price=value;}

        public Nullable<decimal> amount {get=>_amount;set=>_amount=value;}
    }
}
