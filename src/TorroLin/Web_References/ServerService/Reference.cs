namespace DBSync.ServerService
{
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
