/*
 * Serializable Orders record mapped to the Orders table and keyed by orderid, with column names
 * matching OrdersMapper's fields. Because the constructor sets nothing, customer and agent stay
 * Guid.Empty and the DateTime columns stay DateTime.MinValue until assigned.
 */
using System;

using NClay.Data.Mappings;
using System.Data.SqlClient;

namespace NClay.Model{
	[Serializable]
	[TableMapper("Orders")]
	public class Orders{
		
		private Guid morderid;
		private String morderno;
		private DateTime morderdate;
		private Guid mcustomer;
		private Guid magent;
		private String mremark;
		private Decimal mamount;
		private String mcreatedby;
		private DateTime mcreateddatetime;
		public Orders(){
			
		}
	
		/// <summary>
		/// orderid is the key that OrderItem.orderid refers to in OrderView's join.
		/// </summary>
		[PrimaryKey("orderid")]
		public Guid orderid{
			get{
				return morderid;
			}
			set{
				morderid = value;
			}
		}
		[Column("orderno")]
		public String orderno{
			get{
				return morderno;
			}
			set{
				morderno = value;
			}
		}
		[Column("orderdate")]
		public DateTime orderdate{
			get{
				return morderdate;
			}
			set{
				morderdate = value;
			}
		}
		[Column("customer")]
		public Guid customer{
			get{
				return mcustomer;
			}
			set{
				mcustomer = value;
			}
		}
		[Column("agent")]
		public Guid agent{
			get{
				return magent;
			}
			set{
				magent = value;
			}
		}
		[Column("remark")]
		public String remark{
			get{
				return mremark;
			}
			set{
				mremark = value;
			}
		}
		[Column("amount")]
		public Decimal amount{
			get{
				return mamount;
			}
			set{
				mamount = value;
			}
		}
		[Column("createdby")]
		public String createdby{
			get{
				return mcreatedby;
			}
			set{
				mcreatedby = value;
			}
		}
		[Column("createddatetime")]
		public DateTime createddatetime{
			get{
				return mcreateddatetime;
			}
			set{
				mcreateddatetime = value;
			}
		}
		
	}
}
