/*
 * DB holds one shared mapper instance per table in static fields, so callers write
 * DB.Orders.orderid instead of building mappers themselves. ProductMapper describes the Product
 * table with code and name fields plus an ALL field for "*".
 */
using NClay.Data.Mappings;
using System.Data.SqlClient;


namespace NClay.Model.Mapping{
	public class DB{
		//tableMaperInfo
		private static ProductMapper mProduct = new ProductMapper();
		public static ProductMapper Product{
			get{
				return mProduct;
			}
		}
		private static CustomerMapper mCustomer = new CustomerMapper();
		public static CustomerMapper Customer{
			get{
				return mCustomer;
			}
		}
		private static ItemDetailMapper mItemDetail = new ItemDetailMapper();
		public static ItemDetailMapper ItemDetail{
			get{
				return mItemDetail;
			}
		}
		private static OrdersMapper mOrders = new OrdersMapper();
		public static OrdersMapper Orders{
			get{
				return mOrders;
			}
		}
		private static OrderItemMapper mOrderItem = new OrderItemMapper();
		public static OrderItemMapper OrderItem{
			get{
				return mOrderItem;
			}
		}
	}
	
	public class ProductMapper:Table{
		//columnMapper
		private ObjectField mALL;
		public ObjectField ALL{
			get{
				return mALL;
			}
		}
		private StringField mcode;
		public StringField code{
			get{
				return mcode;
			}
		}
		private StringField mname;
		public StringField name{
			get{
				return mname;
			}
		}
		public ProductMapper():base("Product"){
		
			mALL = new ObjectField("*",this);
			mcode = new  StringField("code",this);
			mname = new  StringField("name",this);
		}
	
	}
}
