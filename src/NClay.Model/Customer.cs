/*
 * Defines a serializable Customer record whose properties are tied to columns of the Customer
 * table through the TableMapper, PrimaryKey and Column attributes. It also defines a
 * CustomerMapper that describes the same table as a Table, with one typed field object per column.
 * The record carries row values, while the mapper carries column descriptions for building
 * queries. The two are linked only by matching name strings, so renaming a column means changing
 * both.
 */
using System;

using NClay.Data.Mappings;
using System.Data.SqlClient;

namespace NClay.Model{
	[Serializable]
	[TableMapper("Customer")]
	public class Customer{
		
		private Guid mid;
		private String mcode;
		private String mname;
		private String mcity;
		private Boolean mdeletionmark;
		private Int32 mrelatedduration;
		public Customer(){
			
		}
	
		/// <summary>
		/// id is the primary key column; as a Guid it stays Guid.Empty until assigned, since the
		/// constructor sets nothing.
		/// </summary>
		[PrimaryKey("id")]
		public Guid id{
			get{
				return mid;
			}
			set{
				mid = value;
			}
		}
		[Column("code")]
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
		[Column("city")]
		public String city{
			get{
				return mcity;
			}
			set{
				mcity = value;
			}
		}
		[Column("deletionmark")]
		public Boolean deletionmark{
			get{
				return mdeletionmark;
			}
			set{
				mdeletionmark = value;
			}
		}
		[Column("relatedduration")]
		public Int32 relatedduration{
			get{
				return mrelatedduration;
			}
			set{
				mrelatedduration = value;
			}
		}
		
	}
}
namespace NClay.Model.Mapping{
	public class CustomerMapper:Table{
		//columnMapper
		private ObjectField mALL;
		public ObjectField ALL{
			get{
				return mALL;
			}
		}
		private GuidField mid;
		public GuidField id{
			get{
				return mid;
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
		private StringField mcity;
		public StringField city{
			get{
				return mcity;
			}
		}
		private BooleanField mdeletionmark;
		public BooleanField deletionmark{
			get{
				return mdeletionmark;
			}
		}
		private NumberField mrelatedduration;
		public NumberField relatedduration{
			get{
				return mrelatedduration;
			}
		}
		public CustomerMapper():base("Customer"){
		
			// ALL wraps the * column name so a query can name every column at once; each field is
			// built with this mapper as its owning table.
			mALL = new ObjectField("*",this);
			mid = new  GuidField("id",this);
			mcode = new  StringField("code",this);
			mname = new  StringField("name",this);
			mcity = new  StringField("city",this);
			mdeletionmark = new  BooleanField("deletionmark",this);
			mrelatedduration = new  NumberField("relatedduration",this);
		}
	
	}
}
