/*
 * A LINQ to SQL entity mapped to the dbo.Login table, holding an Id, a name and a password, which
 * HomeController.LoginOK queries by name and password together. Each setter raises
 * PropertyChanging before storing a value and PropertyChanged after it, which lets a DataContext
 * track the edit. Assigning a value equal to the current one raises neither event.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Linq.Expressions;
using System.ComponentModel;

namespace MvcApplication1.Models
{
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.Login")]
	public class Login : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// One shared args instance is reused for every PropertyChanging event raised by any Login.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private int _Id;
		
		private string _name;
		
		private string _password;
		

		public Login()
		{
		}
		
		/// <summary>
		/// The database generates Id on insert, and AutoSync.OnInsert reads the new value back into
		/// the object at that point.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", AutoSync=AutoSync.OnInsert, DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true)]
		public int Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_name", DbType="NVarChar(MAX)")]
		public string name
		{
			get
			{
				return this._name;
			}
			set
			{
				if ((this._name != value))
				{
					this.SendPropertyChanging();
					this._name = value;
					this.SendPropertyChanged("name");
				}
			}
		}
		
		/// <summary>
		/// The column holds at most 11 characters.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_password", DbType="VarChar(11)")]
		public string password
		{
			get
			{
				return this._password;
			}
			set
			{
				if ((this._password != value))
				{
					this.SendPropertyChanging();
					this._password = value;
					this.SendPropertyChanged("password");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Checks for subscribers before raising, so the event is skipped when none are attached.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
