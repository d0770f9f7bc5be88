/*
 * Defines a serializable OrderItem record for the OrderItem table, with Decimal quantity, price
 * and amount. It also defines the mappers for ItemDetail, Orders and OrderItem, which DB exposes
 * as shared instances. Each mapper passes its table name to the Table base and builds one typed
 * field per column. Field names must match the Column and PrimaryKey strings on the matching
 * record class, and the type of each field follows the property type.
 */
using System;

using NClay.Data.Mappings;
using System.Data.SqlClient;

namespace NClay.Model{
	[Serializable]
	[TableMapper("OrderItem")]
	public class OrderItem{
		
		private Guid morderid;
		private Guid mitemid;
		private String mproduct;
		private Decimal mquantity;
		private Decimal mprice;
		private Decimal mamount;
		public OrderItem(){
			
		}
	
		/// <summary>
		/// orderid is a plain column rather than the key: it holds the parent Orders key, and
		/// OrderView joins Orders to OrderItem on it.
		/// </summary>
		[Column("orderid")]
		public Guid orderid{
			get{
				return morderid;
			}
			set{
				morderid = value;
			}
		}
		/// <summary>
		/// itemid is the primary key even though it is declared after orderid; ItemDetail.orderitem
		/// refers to it in OrderView's join.
		/// </summary>
		[PrimaryKey("itemid")]
		public Guid itemid{
			get{
				return mitemid;
			}
			set{
				mitemid = value;
			}
		}
		[Column("product")]
		public String product{
			get{
				return mproduct;
			}
			set{
				mproduct = value;
			}
		}
		[Column("quantity")]
		public Decimal quantity{
			get{
				return mquantity;
			}
			set{
				mquantity = value;
			}
		}
		[Column("price")]
		public Decimal price{
			get{
				return mprice;
			}
			set{
				mprice = value;
			}
		}
		/// <summary>
		/// amount is a stored column of its own and is not derived from quantity and price here;
		/// for example, setting quantity 2 and price 5 leaves amount at 0 until it is assigned.
		/// </summary>
		[Column("amount")]
		public Decimal amount{
			get{
				return mamount;
			}
			set{
				mamount = value;
			}
		}
		
	}
	
	
}
namespace NClay.Model.Mapping{
	/// <summary>
	/// Column description of the ItemDetail table behind DB.ItemDetail; both detailid and orderitem
	/// are GuidFields because the record's properties are Guids.
	/// </summary>
	public class ItemDetailMapper:Table{
		//columnMapper
		private ObjectField mALL;
		public ObjectField ALL{
			get{
				return mALL;
			}
		}
		private GuidField mdetailid;
		public GuidField detailid{
			get{
				return mdetailid;
			}
		}
		private GuidField morderitem;
		public GuidField orderitem{
			get{
				return morderitem;
			}
		}
		private StringField mremark;
		public StringField remark{
			get{
				return mremark;
			}
		}
		public ItemDetailMapper():base("ItemDetail"){
		
			mALL = new ObjectField("*",this);
			mdetailid = new  GuidField("detailid",this);
			morderitem = new  GuidField("orderitem",this);
			mremark = new  StringField("remark",this);
		}
	
	}
	
	/// <summary>
	/// Describes the Orders table for DB.Orders; the Decimal amount maps to a NumberField and the
	/// two DateTime columns map to DateTimeFields, matching the Orders record.
	/// </summary>
	public class OrdersMapper:Table{
		//columnMapper
		private ObjectField mALL;
		public ObjectField ALL{
			get{
				return mALL;
			}
		}
		private GuidField morderid;
		public GuidField orderid{
			get{
				return morderid;
			}
		}
		private StringField morderno;
		public StringField orderno{
			get{
				return morderno;
			}
		}
		private DateTimeField morderdate;
		public DateTimeField orderdate{
			get{
				return morderdate;
			}
		}
		private GuidField mcustomer;
		public GuidField customer{
			get{
				return mcustomer;
			}
		}
		private GuidField magent;
		public GuidField agent{
			get{
				return magent;
			}
		}
		private StringField mremark;
		public StringField remark{
			get{
				return mremark;
			}
		}
		private NumberField mamount;
		public NumberField amount{
			get{
				return mamount;
			}
		}
		private StringField mcreatedby;
		public StringField createdby{
			get{
				return mcreatedby;
			}
		}
		private DateTimeField mcreateddatetime;
		public DateTimeField createddatetime{
			get{
				return mcreateddatetime;
			}
		}
		public OrdersMapper():base("Orders"){
		
			mALL = new ObjectField("*",this);
			morderid = new  GuidField("orderid",this);
			morderno = new  StringField("orderno",this);
			morderdate = new  DateTimeField("orderdate",this);
			mcustomer = new  GuidField("customer",this);
			magent = new  GuidField("agent",this);
			mremark = new  StringField("remark",this);
			mamount = new  NumberField("amount",this);
			mcreatedby = new  StringField("createdby",this);
			mcreateddatetime = new  DateTimeField("createddatetime",this);
		}
	
	}
}
namespace NClay.Model.Mapping{
	/// <summary>
	/// Describes the OrderItem table for DB.OrderItem; quantity, price and amount are Decimal on
	/// the record and therefore all use NumberField.
	/// </summary>
	public class OrderItemMapper:Table{
		//columnMapper
		private ObjectField mALL;
		public ObjectField ALL{
			get{
				return mALL;
			}
		}
		private GuidField morderid;
		public GuidField orderid{
			get{
				return morderid;
			}
		}
		private GuidField mitemid;
		public GuidField itemid{
			get{
				return mitemid;
			}
		}
		private StringField mproduct;
		public StringField product{
			get{
				return mproduct;
			}
		}
		private NumberField mquantity;
		public NumberField quantity{
			get{
				return mquantity;
			}
		}
		private NumberField mprice;
		public NumberField price{
			get{
				return mprice;
			}
		}
		private NumberField mamount;
		public NumberField amount{
			get{
				return mamount;
			}
		}
		public OrderItemMapper():base("OrderItem"){
		
			// ALL is built from * so a query can select every OrderItem column; each field below
			// is given this mapper as its table.
			mALL = new ObjectField("*",this);
			morderid = new  GuidField("orderid",this);
			mitemid = new  GuidField("itemid",this);
			mproduct = new  StringField("product",this);
			mquantity = new  NumberField("quantity",this);
			mprice = new  NumberField("price",this);
			mamount = new  NumberField("amount",this);
		}
	
	}
}
