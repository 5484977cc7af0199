/*
 * Maps rows of the dbo.Record table to LINQ to SQL entity objects. Each property setter ignores a
 * value equal to the current one. Otherwise it raises PropertyChanging, stores the value in the
 * backing field named by the column's Storage setting, and then raises PropertyChanged with the
 * property name. Raising PropertyChanging before the write lets a subscribed change tracker
 * capture the old state first.
 */
namespace MvcApplication1.Models
{
    using System;
    using System.ComponentModel;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    #pragma warning disable 1591

    [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Record")]
	public class Record : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One shared instance with an empty property name is reused for every PropertyChanging
		/// event, so handlers cannot learn from these arguments which property is changing.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		private int _orderNo;
		private System.Nullable<int> _billNo;
		private string _shopName;
		private System.Nullable<int> _large;
		private System.Nullable<int> _small;
		private System.Nullable<double> _amount;
		private string _zone;
		private string _date;

		public Record()
		{
        }
		
		/// <summary>
		/// orderNo is the only column marked as primary key, so it alone identifies a row.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_orderNo", DbType="Int NOT NULL", IsPrimaryKey=true)]
		public int orderNo
		{
			get
			{
				return this._orderNo;
			}
			set
			{
				// An assignment equal to the current value raises neither event and leaves the
				// object unmodified.
				if ((this._orderNo != value))
				{
					this.SendPropertyChanging();
					this._orderNo = value;
					this.SendPropertyChanged("orderNo");
				}
			}
		}

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_billNo", DbType="Int")]
		public System.Nullable<int> billNo
		{
			get
			{
				return this._billNo;
			}
			set
			{
				// Lifted nullable comparison treats null and null as equal, so assigning null to a
				// null field raises no events, while null to 5 does.
				if ((this._billNo != value))
				{
					this.SendPropertyChanging();
					this._billNo = value;
					this.SendPropertyChanged("billNo");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_shopName", DbType="NVarChar(50)")]
		public string shopName
		{
			get
			{
				return this._shopName;
			}
			set
			{
				// String inequality compares contents, so an equal string held in a different
				// instance raises no events.
				if ((this._shopName != value))
				{
					this.SendPropertyChanging();
					this._shopName = value;
					this.SendPropertyChanged("shopName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_large", DbType="Int")]
		public System.Nullable<int> large
		{
			get
			{
				return this._large;
			}
			set
			{
				if ((this._large != value))
				{
					this.SendPropertyChanging();
					this._large = value;
					this.SendPropertyChanged("large");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_small", DbType="Int")]
		public System.Nullable<int> small
		{
			get
			{
				return this._small;
			}
			set
			{
				if ((this._small != value))
				{
					this.SendPropertyChanging();
					this._small = value;
					this.SendPropertyChanged("small");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_amount", DbType="Float")]
		public System.Nullable<double> amount
		{
			get
			{
				return this._amount;
			}
			set
			{
				// NaN never equals NaN, so assigning NaN to a field already holding NaN still
				// raises both events.
				if ((this._amount != value))
				{
					this.SendPropertyChanging();
					this._amount = value;
					this.SendPropertyChanged("amount");
				}
			}
		}
		
		/// <summary>
		/// The setter does no length check against the 8-character column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_zone", DbType="NVarChar(8)")]
		public string zone
		{
			get
			{
				return this._zone;
			}
			set
			{
				if ((this._zone != value))
				{
					this.SendPropertyChanging();
					this._zone = value;
					this.SendPropertyChanged("zone");
				}
			}
		}
		
		/// <summary>
		/// The date is kept as text, and the setter neither parses nor checks its format.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_date", DbType="NVarChar(20)")]
		public string date
		{
			get
			{
				return this._date;
			}
			set
			{
				if ((this._date != value))
				{
					this.SendPropertyChanging();
					this._date = value;
					this.SendPropertyChanged("date");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			// The null check skips raising the event when no handler is subscribed.
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				// Unlike PropertyChanging, a new argument object carrying the property name is
				// created on each call.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
#pragma warning restore 1591
