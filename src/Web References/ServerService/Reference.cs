namespace DBSync.ServerService
{
	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1433")]
	[System.Diagnostics.DebuggerStepThrough]
	[System.ComponentModel.DesignerCategory("code")]
	[System.Web.Services.WebServiceBinding(Name = "ReaderSoap", Namespace = "http://tempuri.org/")]
	[System.Xml.Serialization.XmlInclude(typeof(object[]))]
	public partial class Reader : System.Web.Services.Protocols.SoapHttpClientProtocol
	{
		public Reader()
		{
			this.Url = global::DBSync.Properties.Settings.Default.DBSyncClient_ServerService_Reader;
		}

		[System.Web.Services.Protocols.SoapDocumentMethod("http://tempuri.org/Ping", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public string Ping()
		{
			object[] results = this.Invoke("Ping", new object[] {});
			return ((string)(results[0]));
		}

		[System.Web.Services.Protocols.SoapDocumentMethod("http://tempuri.org/GetTableList", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public string[] GetTableList()
		{
			object[] results = this.Invoke("GetTableList", new object[] {});
			return ((string[])(results[0]));
		}

		[System.Web.Services.Protocols.SoapDocumentMethod("http://tempuri.org/GetTableStructure", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public Field[] GetTableStructure(string table)
		{
			object[] results = this.Invoke("GetTableStructure", new object[] { table });
			return ((Field[])(results[0]));
		}

		[System.Web.Services.Protocols.SoapDocumentMethod("http://tempuri.org/GetPrimaryKeyConstraintName", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public string GetPrimaryKeyConstraintName(string table)
		{
			object[] results = this.Invoke("GetPrimaryKeyConstraintName", new object[] { table });
			return ((string)(results[0]));
		}

		[System.Web.Services.Protocols.SoapDocumentMethod("http://tempuri.org/GetTableIndexes", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public Index[] GetTableIndexes(string table)
		{
			object[] results = this.Invoke("GetTableIndexes", new object[] { table });
			return ((Index[])(results[0]));
		}

		[System.Web.Services.Protocols.SoapDocumentMethod("http://tempuri.org/GetTableLastId", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public int GetTableLastId(string table, string field)
		{
			object[] results = this.Invoke("GetTableLastId", new object[] { table, field });
			return ((int)(results[0]));
		}

		[System.Web.Services.Protocols.SoapDocumentMethod("http://tempuri.org/GetTableDataStart", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public object[] GetTableDataStart(string table, string where)
		{
			object[] results = this.Invoke("GetTableDataStart", new object[] { table, where });
			return ((object[])(results[0]));
		}

		[System.Web.Services.Protocols.SoapDocumentMethod("http://tempuri.org/GetTableDataNext", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public object[] GetTableDataNext(string table)
		{
			object[] results = this.Invoke("GetTableDataNext", new object[] { table });
			return ((object[])(results[0]));
		}

		[System.Web.Services.Protocols.SoapDocumentMethod("http://tempuri.org/GetDataStart", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool GetDataStart(string table, string where, out object[] fieldList, out object[] valueList, out object[] quoteList)
		{
			object[] results = this.Invoke("GetDataStart", new object[] { table, where });
			fieldList = ((object[])(results[1]));
			valueList = ((object[])(results[2]));
			quoteList = ((object[])(results[3]));
			return ((bool)(results[0]));
		}

		[System.Web.Services.Protocols.SoapDocumentMethod("http://tempuri.org/GetDataNext", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool GetDataNext(string table, out object[] valueList, out object[] quoteList)
		{
			object[] results = this.Invoke("GetDataNext", new object[] { table });
			valueList = ((object[])(results[1]));
			quoteList = ((object[])(results[2]));
			return ((bool)(results[0]));
		}

		[System.Web.Services.Protocols.SoapDocumentMethod("http://tempuri.org/AbortSQL", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public bool AbortSQL()
		{
			object[] results = this.Invoke("AbortSQL", new object[] {});
			return ((bool)(results[0]));
		}
	}

	[System.Serializable]
	[System.Diagnostics.DebuggerStepThrough]
	[System.ComponentModel.DesignerCategory("code")]
	[System.Xml.Serialization.XmlType(Namespace = "http://tempuri.org/")]
	[System.CodeDom.Compiler.GeneratedCode("System.Xml", "2.0.50727.1433")]
	public partial class Field
	{
		private string nameField;
		private FieldType typeField;
		private int sizeField;
		private int decimalField;
		private bool primaryField;
		private bool nullField;

		public string Name
		{
			get { return this.nameField; }
			set { this.nameField = value; }
		}

		public FieldType Type
		{
			get { return this.typeField; }
			set { this.typeField = value; }
		}

		public int Size
		{
			get { return this.sizeField; }
			set { this.sizeField = value; }
		}

		public int Decimal
		{
			get { return this.decimalField; }
			set { this.decimalField = value; }
		}

		public bool Primary
		{
			get { return this.primaryField; }
			set { this.primaryField = value; }
		}

		public bool Null
		{
			get { return this.nullField; }
			set { this.nullField = value; }
		}
	}

	[System.Serializable]
	[System.Diagnostics.DebuggerStepThrough]
	[System.ComponentModel.DesignerCategory("code")]
	[System.Xml.Serialization.XmlType(Namespace = "http://tempuri.org/")]
	[System.CodeDom.Compiler.GeneratedCode("System.Xml", "2.0.50727.1433")]
	public partial class Index
	{
		private string nameField;
		private string[] fieldsField;

		public string Name
		{
			get { return this.nameField; }
			set { this.nameField = value; }
		}

		public string[] Fields
		{
			get { return this.fieldsField; }
			set { this.fieldsField = value; }
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1433")]
	public delegate void AbortSQLCompletedEventHandler(object sender, AbortSQLCompletedEventArgs e);

	[System.Serializable]
	[System.Xml.Serialization.XmlType(Namespace = "http://tempuri.org/")]
	[System.CodeDom.Compiler.GeneratedCode("System.Xml", "2.0.50727.1433")]
	public enum FieldType
	{
		Unknown = 0,
		Int = 1,
		Identity = 2,
		Char = 3,
		VarChar = 4,
		Bit = 5,
		Float = 6,
		Decimal = 7,
		DateTime = 8,
		Money = 9,
		Image = 10,
	}

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1433")]
	public delegate void GetDataNextCompletedEventHandler(object sender, GetDataNextCompletedEventArgs e);

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1433")]
	public delegate void GetDataStartCompletedEventHandler(object sender, GetDataStartCompletedEventArgs e);

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1433")]
	public delegate void GetPrimaryKeyConstraintNameCompletedEventHandler(object sender, GetPrimaryKeyConstraintNameCompletedEventArgs e);

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1433")]
	public delegate void GetTableDataNextCompletedEventHandler(object sender, GetTableDataNextCompletedEventArgs e);

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1433")]
	public delegate void GetTableDataStartCompletedEventHandler(object sender, GetTableDataStartCompletedEventArgs e);

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1433")]
	public delegate void GetTableIndexesCompletedEventHandler(object sender, GetTableIndexesCompletedEventArgs e);

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1433")]
	public delegate void GetTableLastIdCompletedEventHandler(object sender, GetTableLastIdCompletedEventArgs e);

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1433")]
	public delegate void GetTableListCompletedEventHandler(object sender, GetTableListCompletedEventArgs e);

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1433")]
	public delegate void GetTableStructureCompletedEventHandler(object sender, GetTableStructureCompletedEventArgs e);

	[System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "2.0.50727.1433")]
	public delegate void PingCompletedEventHandler(object sender, PingCompletedEventArgs e);
}
