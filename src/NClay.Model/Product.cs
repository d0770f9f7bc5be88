/*
 * Serializable Product record for the Product table, keyed by its string code rather than a Guid;
 * ProductMapper describes the same two columns.
 */
using System;

using NClay.Data.Mappings;
using System.Data.SqlClient;

namespace NClay.Model{
	[Serializable]
	[TableMapper("Product")]
	public class Product{
		
		private String mcode;
		private String mname;
		public Product(){
			
		}
	
		[PrimaryKey("code")]
		public String code{
			get{
				return mcode;
			}
			set{
				mcode = value;
			}
		}
		[Column("name")]
		public String name{
			get{
				return mname;
			}
			set{
				mname = value;
			}
		}
		
	}
}
