/*
 * OrderView reuses the Orders properties and implements IView by returning two joins combined with
 * &: Orders to OrderItem on orderid, and OrderItem to ItemDetail on itemid and orderitem.
 */
using System;

using NClay.Data.Mappings;
using System.Data.SqlClient;
using NClay.Model;
using NClay.Model.Mapping;

namespace Test.Model{
	[Serializable]
	[TableMapper("")]
	public class OrderView:Orders,IView{
		
		#region IView members
		public		NClay.Data.Mappings.Table GetTable(){
				return DB.Orders.INNER(DB.OrderItem,DB.Orders.orderid,DB.OrderItem.orderid)
					& DB.OrderItem.INNER(DB.ItemDetail,DB.OrderItem.itemid,DB.ItemDetail.orderitem);
			}
		#endregion
		
	}
}
