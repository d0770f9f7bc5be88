/*
 * Serializable ItemDetail record mapped to the ItemDetail table and keyed by detailid; its
 * orderitem Guid is what OrderView joins to OrderItem.itemid.
 */
using System;

using NClay.Data.Mappings;
using System.Data.SqlClient;

namespace NClay.Model{
	[Serializable]
	[TableMapper("ItemDetail")]
	public class ItemDetail{
		
		private Guid mdetailid;
		private Guid morderitem;
		private String mremark;
		public ItemDetail(){
			
		}
	
		[PrimaryKey("detailid")]
		public Guid detailid{
			get{
				return mdetailid;
			}
			set{
				mdetailid = value;
			}
		}
		[Column("orderitem")]
		public Guid orderitem{
			get{
				return morderitem;
			}
			set{
				morderitem = value;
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
		
	}
}
