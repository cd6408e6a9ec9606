/*
 * Reads a SQL Server database's tables, views and columns from the INFORMATION_SCHEMA views into
 * an in-memory DataSet, shows them in a tree with check boxes, and writes C# data-object source
 * files for the columns the user checks. The constructor lays out the form, then CreateDBStructure
 * defines three linked display tables, fills them from two queries and calls ConstructTree. Each
 * column node's Tag holds the auto-increment ID of its column row, and tvwDB_AfterCheck uses that
 * ID to set the row's Chk flag. btnDOs_Click walks the same relations and, for each table with a
 * checked column, builds a class from GenerateField, GenerateProperty and GetDataType.
 */
namespace WinDBRepresentation
{
  using System;
  using System.Drawing;
  using System.ComponentModel;
  using System.Windows.Forms;
  using System.Configuration;
  using System.Data;
  using System.Data.SqlClient;
  using System.IO;
  using System.Text;

  public class frmDB : System.Windows.Forms.Form
  {
    private System.Windows.Forms.TreeView tvwDB;
    private System.Windows.Forms.Button btnDOs;
		private System.Windows.Forms.Button btnCheckAll;
		private System.Windows.Forms.Button btnUnCheckAll;
		private System.Windows.Forms.Button btnExpandAll;
		private System.Windows.Forms.Button btlCollapseAll;

    private System.ComponentModel.Container components = null;
    /// <summary>
    /// Tables shaped after the INFORMATION_SCHEMA tables and columns views; CreateDBStructure gives
    /// them their columns.
    /// </summary>
    private System.Data.DataSet  objDataSetDB = new System.Data.DataSet("DB");
    private System.Data.DataTable objTables = new System.Data.DataTable("Tables");
    private System.Data.DataTable objColumns = new System.Data.DataTable("Columns");
    /// <summary>
    /// The tree and the generator both read this dataset, and both take Tables[0] as the database
    /// table, so the AddRange order in CreateDBStructure matters.
    /// </summary>
    private System.Data.DataSet  objDataSetDisplay = new System.Data.DataSet("DB");
    private System.Data.DataTable objDatabase = new System.Data.DataTable("DBTable");
    private System.Data.DataTable objMainTable = new System.Data.DataTable("Parent");
    private System.Data.DataTable objChildTable = new System.Data.DataTable("Child");

    public frmDB()
    {
      // InitializeComponent must run first because CreateDBStructure ends in ConstructTree, which
      // adds nodes to tvwDB.
      InitializeComponent();
      CreateDBStructure();
    }

    private void CreateDBStructure()
    {
      //This piece of code would create the structure for the Database i.e. list of tables and Views.
      objDataSetDB.Tables.AddRange(new DataTable[]{objTables,objColumns});
      DataColumn  objCatalog           = new DataColumn("TABLE_CATALOG");
      DataColumn  objSchema            = new DataColumn("TABLE_SCHEMA");
      DataColumn  objTableName         = new DataColumn("TABLE_NAME");
      DataColumn  objType              = new DataColumn("TABLE_TYPE");
      objTables.Columns.AddRange(new DataColumn[]{objCatalog,objSchema, objTableName,objType});

      DataColumn  objBCatalog          = new DataColumn("TABLE_CATALOG");
      DataColumn  objBSchema           = new DataColumn("TABLE_SCHEMA");
      DataColumn  objBTableName        = new DataColumn("TABLE_NAME");
      DataColumn  objColumnName        = new DataColumn("COLUMN_NAME");
      DataColumn  objOrdinalPosition   = new DataColumn("ORDINAL_POSITION");
      DataColumn  objColumnDefault     = new DataColumn("COLUMN_DEFAULT");
      DataColumn  objIsNullable        = new DataColumn("IS_NULLABLE");
      DataColumn  objDataType          = new DataColumn("DATA_TYPE");
      DataColumn  objMaxLength         = new DataColumn("CHARACTER_MAXIMUM_LENGTH");
      DataColumn  objOctetLength       = new DataColumn("CHARACTER_OCTET_LENGTH");
      DataColumn  objPrecision         = new DataColumn("NUMERIC_PRECISION");
      DataColumn  objRadix             = new DataColumn("NUMERIC_PRECISION_RADIX");
      DataColumn  objScale             = new DataColumn("NUMERIC_SCALE");
      DataColumn  objDatetimePrecision = new DataColumn("DATETIME_PRECISION");
      DataColumn  objCharCatalog       = new DataColumn("CHARACTER_SET_CATALOG");
      DataColumn  objCharSchema        = new DataColumn("CHARACTER_SET_SCHEMA");
      DataColumn  objCharName          = new DataColumn("CHARACTER_SET_NAME");
      DataColumn  objCollationCatalog  = new DataColumn("COLLATION_CATALOG");
      DataColumn  objCollationSchema   = new DataColumn("COLLATION_SCHEMA");
      DataColumn  objCollationName     = new DataColumn("COLLATION_NAME");
      DataColumn  objDomainCatalog     = new DataColumn("DOMAIN_CATALOG");
      DataColumn  objDomainSchema      = new DataColumn("DOMAIN_SCHEMA");
      DataColumn  objDomainName        = new DataColumn("DOMAIN_NAME");
      objColumns.Columns.AddRange(new DataColumn[]
      {objBCatalog,objBSchema,objBTableName,objColumnName,objOrdinalPosition,objColumnDefault,objIsNullable,objDataType,objMaxLength,objOctetLength,objPrecision,objRadix,objScale,objDatetimePrecision,objCharCatalog,objCharSchema,objCharName,objCollationCatalog,objCollationSchema,objCollationName,objDomainCatalog,objDomainSchema,objDomainName});

       // These assignments replace the objects built by the field initializers before the tables
       // are added to the new dataset.
       objDataSetDisplay = new System.Data.DataSet("DB");
       objDatabase       = new System.Data.DataTable("DBTable");
       objMainTable      = new System.Data.DataTable("Parent");
       objChildTable     = new System.Data.DataTable("Child");
       objDataSetDisplay.Tables.AddRange(new DataTable[]{objDatabase,objMainTable,objChildTable});
       

       // DBID numbers database rows from 0, and each objMainTable row copies that number into FK.
       DataColumn objDbID = new DataColumn("DBID",Type.GetType("System.Int32"));
       objDbID.AutoIncrement = true;
       objDbID.AutoIncrementSeed = 0;
       objDbID.AutoIncrementStep = 1;
       DataColumn objDbName = new DataColumn("DBName");
       objDatabase.Columns.AddRange(new DataColumn[]{objDbID,objDbName});
       objDatabase.PrimaryKey = new DataColumn[]{objDbID};


       DataColumn objFK = new DataColumn("FK",Type.GetType("System.Int32"));
       DataColumn objStrName = new DataColumn("Name");
       DataColumn objCatType = new DataColumn("Type");
       DataColumn objStrSchema = new DataColumn("Schema");
       objMainTable.Columns.AddRange(new DataColumn[]{objFK,objStrName,objCatType,objStrSchema});
       // Schema plus Name is the key, so two table rows with the same schema and name would make
       // Rows.Add throw.
       objMainTable.PrimaryKey = new DataColumn[]{objStrSchema,objStrName};

       // Adding the relation to the dataset also constrains FK to values that exist in DBID.
       DataRelation rel = new DataRelation("DBTABLE", objDbID,objFK  );
       objDataSetDisplay.Relations.Add(rel);

       // Column rows are filled and read by position: 0 FKC (the owning table's name), 1 column
       // name, 2 SQL data type, 3 Chk, 4 ID, 5 schema.
       DataColumn objMainID = new DataColumn("FKC");
       DataColumn objStrNameC = new DataColumn("Name");
       DataColumn objCatTypeC= new DataColumn("Type");
       DataColumn objBoolSelected = new DataColumn("Chk",Type.GetType("System.Boolean"));
       objBoolSelected.DefaultValue = false;
       DataColumn objCtn = new DataColumn("ID");
       objCtn.AutoIncrement = true;
       objCtn.AutoIncrementSeed = 0;
       objCtn.AutoIncrementStep = 1;
       DataColumn objStrSchemaC = new DataColumn("Schema");
       objChildTable.Columns.AddRange(new DataColumn[]{objMainID,objStrNameC,objCatTypeC,objBoolSelected,objCtn,objStrSchemaC});
       // A column row is unique by column name, table name and schema.
       objChildTable.PrimaryKey = new DataColumn[]{objStrNameC,objMainID,objStrSchemaC};

       // Matches a table row's (Schema, Name) to a column row's (Schema, FKC); the two arrays must
       // line up in count and order.
       DataRelation relNext = new DataRelation("TABLECOLUMN", new DataColumn[]{objStrSchema,objStrName},new DataColumn[]{objStrSchemaC,objMainID} );
       objDataSetDisplay.Relations.Add(relNext);
       

       //Creating DataSet for representing the structure of the database
       SqlConnection objCon = new SqlConnection(GetDBString());
       objCon.Open();
       SqlCommand objCmd = objCon.CreateCommand();
       // Reader positions follow the view: 0 catalog, 1 schema, 2 table name, 3 table type.
       objCmd.CommandText = "select * from information_schema.tables";
       SqlDataReader objReader = objCmd.ExecuteReader();
       DataRow objDrT = null;
       DataRow objDr = null;
       bool blnFirst = true;
       while(objReader.Read() )
       {
        // Only the first row creates the database row, named by its catalog; later rows find it
        // through the Select below. An empty result leaves no database row and the tree stays
        // empty.
        if(blnFirst)
        {
          objDrT = objDatabase.NewRow();
          objDrT[1] = objReader[0].ToString();
          objDatabase.Rows.Add(objDrT);
          blnFirst = false;
        }
        // Doubling quotes keeps the filter valid for names with apostrophes, e.g. O'Brien becomes
        // 'O''Brien'.
        DataRow[] objDRA = objDatabase.Select("DBName = '" + objReader[0].ToString().Replace("'", "''") + "'");
        objDr = objMainTable.NewRow();
        objDr[0] = objDRA[0][0].ToString();
        objDr[1] = objReader[2].ToString();
        objDr[2] = objReader[3].ToString();
        objDr[3] = objReader[1].ToString();
        objMainTable.Rows.Add(objDr);
       }
       objCon.Close();

       //Creating the DataSet for Columns present in the Table
       objCon = new SqlConnection(GetDBString());
       objCon.Open();
       objCmd = objCon.CreateCommand();
       // Reader positions: 1 schema, 2 table name, 3 column name, 7 DATA_TYPE.
       objCmd.CommandText = "select * from information_schema.columns";
       objReader = objCmd.ExecuteReader();
       DataRow objDr1 = null;
       while(objReader.Read())
       {
         // Finds the owning table row; its Name (index 1) becomes FKC so the TABLECOLUMN relation
         // can link them.
         DataRow[] objDRA = objMainTable.Select("Schema = '" + objReader[1].ToString().Replace("'", "''") + "' AND Name = '" + objReader[2].ToString().Replace("'", "''") + "'");
         objDr1 = objChildTable.NewRow();
         objDr1[0] = objDRA[0][1].ToString();
         objDr1[1] = objReader[3].ToString();
         objDr1[2] = objReader[7].ToString();
         // Chk keeps its default false and ID is assigned 0, 1, 2 and so on in read order.
         objDr1[5] = objReader[1].ToString();
         objChildTable.Rows.Add(objDr1);
       }
       objCon.Close();
       //Construction of TreeView
       ConstructTree(objDataSetDisplay);
    }

    /// <summary>
    /// Maps a SQL type name to a CLR type by exact, case-sensitive match; other names such as
    /// bigint or bit map to object. For example, "nvarchar" gives typeof(string), which
    /// GenerateField writes as System.String.
    /// </summary>
    private Type GetDataType(string strType)
    {
      Type retType = null;
      switch(strType)
      {
        case "int":
        case "smallint":
          retType = typeof(int);
          break;
        case "nchar":
        case "nvarchar":
        case "varchar":
        case "char":
          retType = typeof(string);
          break;
        case "datetime":
          retType = typeof(DateTime);
          break;
        default:
          retType = typeof(object);
          break;
      }
      return retType;
    }

    /// <summary>
    /// Builds one root node per database row with "Views" and "Tables" groups, sorts each table row
    /// into a group by its upper-cased TABLE_TYPE, and adds its columns under it.
    /// </summary>
    private void ConstructTree(System.Data.DataSet objDataSet )
    {
      TreeNode rootNode   = null;
      TreeNode viewsNode  = null;
      TreeNode tablesNode = null;
      foreach(DataRow dr in objDataSet.Tables[0].Rows)
      {
        rootNode  = tvwDB.Nodes.Add(dr[1].ToString() );
        viewsNode = rootNode.Nodes.Add("Views");
        tablesNode = rootNode.Nodes.Add("Tables");
        foreach(DataRow parent in dr.GetChildRows("DBTABLE"))
        {
           TreeNode tableNode = null;
           if(parent[2].ToString().ToUpper() == "VIEW")
           {
             tableNode = viewsNode.Nodes.Add(parent[1].ToString() );
           }
           else if(parent[2].ToString().ToUpper() == "BASE TABLE")
           {
             tableNode= tablesNode.Nodes.Add(parent[1].ToString() );
           }
           foreach(DataRow childrow in parent.GetChildRows("TABLECOLUMN"))
           {
             TreeNode columnNode = tableNode.Nodes.Add(childrow[1].ToString());
             // The Tag holds the column row's ID, which is the only link tvwDB_AfterCheck has from
             // a node back to its row.
             columnNode.Tag = childrow[4].ToString();
           }
       }
    }
  }

  //Gets the Connection String from App Config File
  private string GetDBString()
				{
					// Reads the "DBString" appSettings entry from the application config file.
					return ConfigurationSettings.AppSettings["DBString"].ToString();
				}


    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if ( components != null ) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    /// <summary>
    /// Designer layout: the tree shows check boxes and raises AfterCheck, and each button is wired
    /// to its click handler.
    /// </summary>
    private void InitializeComponent()
    {
      this.tvwDB = new System.Windows.Forms.TreeView();
      this.btnDOs = new System.Windows.Forms.Button();
			this.btnCheckAll = new System.Windows.Forms.Button();
			this.btnUnCheckAll = new System.Windows.Forms.Button();
			this.btnExpandAll = new System.Windows.Forms.Button();
			this.btlCollapseAll = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// tvwDB
			// 
			this.tvwDB.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.tvwDB.CheckBoxes = true;
			this.tvwDB.FullRowSelect = true;
			this.tvwDB.HideSelection = false;
			this.tvwDB.ImageIndex = -1;
			this.tvwDB.Location = new System.Drawing.Point(8, 8);
			this.tvwDB.Name = "tvwDB";
			this.tvwDB.SelectedImageIndex = -1;
			this.tvwDB.Size = new System.Drawing.Size(544, 504);
			this.tvwDB.TabIndex = 0;
			this.tvwDB.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvwDB_AfterCheck);
			// 
			// btnDOs
			// 
			this.btnDOs.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnDOs.Location = new System.Drawing.Point(24, 528);
			this.btnDOs.Name = "btnDOs";
			this.btnDOs.Size = new System.Drawing.Size(96, 24);
			this.btnDOs.TabIndex = 1;
			this.btnDOs.Text = "Generate DO";
			this.btnDOs.Click += new System.EventHandler(this.btnDOs_Click);
			// 
			// btnCheckAll
			// 
			this.btnCheckAll.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnCheckAll.Location = new System.Drawing.Point(151, 528);
			this.btnCheckAll.Name = "btnCheckAll";
			this.btnCheckAll.TabIndex = 2;
			this.btnCheckAll.Text = "CheckAll";
			this.btnCheckAll.Click += new System.EventHandler(this.btnCheckAll_Click);
			// 
			// btnUnCheckAll
			// 
			this.btnUnCheckAll.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnUnCheckAll.Location = new System.Drawing.Point(257, 528);
			this.btnUnCheckAll.Name = "btnUnCheckAll";
			this.btnUnCheckAll.TabIndex = 3;
			this.btnUnCheckAll.Text = "UnCheck All";
			this.btnUnCheckAll.Click += new System.EventHandler(this.btnUnCheckAll_Click);
			// 
			// btnExpandAll
			// 
			this.btnExpandAll.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnExpandAll.Location = new System.Drawing.Point(363, 528);
			this.btnExpandAll.Name = "btnExpandAll";
			this.btnExpandAll.TabIndex = 4;
			this.btnExpandAll.Text = "Expand All";
			this.btnExpandAll.Click += new System.EventHandler(this.btnExpandAll_Click);
			// 
			// btlCollapseAll
			// 
			this.btlCollapseAll.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btlCollapseAll.Location = new System.Drawing.Point(469, 528);
			this.btlCollapseAll.Name = "btlCollapseAll";
			this.btlCollapseAll.TabIndex = 5;
			this.btlCollapseAll.Text = "Collapse All";
			this.btlCollapseAll.Click += new System.EventHandler(this.btlCollapseAll_Click);
			// 
			// frmDB
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(568, 558);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																	this.btlCollapseAll,
																																	this.btnExpandAll,
																																	this.btnUnCheckAll,
																																	this.btnCheckAll,
																																	this.btnDOs,
																																	this.tvwDB});
			this.Name = "frmDB";
			this.Text = "DB TreeView";
			this.ResumeLayout(false);

    }

    [STAThread]
    static void Main() 
    {
      // STAThread on Main is required for Windows Forms and its dialogs.
      Application.Run(new frmDB());
    }

    /// <summary>
    /// Writes one file per table or view that has at least one checked column. Spaces are stripped
    /// from names, so database "My DB" and table "Order Items" give namespace MyDB.OrderItems and
    /// class OrderItemsDO. The file path uses the unstripped name, e.g. Order ItemsDO.CS, and
    /// FileMode.Create overwrites an existing file.
    /// </summary>
    private void btnDOs_Click(object sender, System.EventArgs e)
    {
      StringBuilder objBuilder = null;
      
      //Looping thru the DataSet Containing Represenation for the tables
      foreach(DataRow dr in objDataSetDisplay.Tables[0].Rows)
      {
        foreach(DataRow parent in dr.GetChildRows("DBTABLE"))
        {
          objBuilder = new StringBuilder();

          //Setting up namespaces for database and Table
          objBuilder.Append("using System;\n \n namespace "+ dr[1].ToString().Replace(" ","") 
            + "." +  parent[1].ToString().Replace(" ","") +"\n{\n");
          // This pre-scan skips tables with no checked column, so no empty class is written.
          bool blnFound = false;
          foreach(DataRow dtrw in parent.GetChildRows("TABLECOLUMN"))
          {
            // The cast holds because Chk defaults to false and is never left empty.
            if((bool)dtrw[3])
            {
             blnFound = true;
             break;
            }
          }
         
          if(blnFound)
          {
            //Setting up Table and Constructor
            objBuilder.Append("\tpublic class " + parent[1].ToString().Replace(" ","") +
               "DO\n\t{\n \t\tpublic " + parent[1].ToString().Replace(" ","") +"DO()\n\t\t{\n\t\t}\n");
              
            //Generating Fields
            objBuilder.Append("\n\t\t#region private FIELDS\n");
            
            // Fields and properties come from two separate passes in the same row order, so they
            // are listed in matching order.
            foreach(DataRow dtrw in parent.GetChildRows("TABLECOLUMN"))
            {
              if((bool)dtrw[3])
                objBuilder.Append(this.GenerateField(dtrw[1].ToString(),this.GetDataType(dtrw[2].ToString()) ) );
            }
            objBuilder.Append("\n\t\t#endregion");

            //Generating Properties
            objBuilder.Append("\n\n\n\t\t#region public Properties\n\n");
            foreach(DataRow dtrw in parent.GetChildRows("TABLECOLUMN"))
            {
              if((bool)dtrw[3])
                objBuilder.Append(this.GenerateProperty(dtrw[1].ToString(),this.GetDataType(dtrw[2].ToString())));
            }
            objBuilder.Append("\n\t\t#endregion");
            objBuilder.Append("\n\t}\n}");
            FileStream fs = File.Open(@"E:\Files\" + parent[1] + "DO.CS",FileMode.Create,FileAccess.Write,FileShare.Write);
            StreamWriter sw = new StreamWriter(fs);
            sw.WriteLine(objBuilder.ToString());
            sw.Close();
            fs.Close();
          }          
        }
        // Shown once for each database row, after all of its tables are handled.
        MessageBox.Show("Success");
      }
    }

    //Generates Field for Properties
    private string GenerateField(string strColName,Type objType)
    {
      string strStatement;
      // For example, column "First Name" of type string gives "private System.String
      // objFirstName;". The obj prefix must match the one GenerateProperty uses.
      strStatement = "\n\t\tprivate " + objType.ToString() + " obj" + strColName.Replace(" ","") +";\n";
      return strStatement;

    }


    //Generates Properties set and Get
    private string GenerateProperty(string strColName,Type objType)
    {
      string strStatement;

      // The property uses the column name with spaces stripped, and its get and set accessors read
      // and write the matching obj field.
      strStatement = "\n\t\tpublic " + objType.ToString() + " " + strColName.Replace(" ","") + 
        "\n\t\t{\n\t\t\tget\n\t\t\t{\n\t\t\t\treturn obj" + strColName.Replace(" ","") + ";\n\t\t\t}\n\t\t\tset\n\t\t\t{\n\t\t\t\tobj" +
        strColName.Replace(" ","") + " = value;\n\t\t\t}\n\t\t}";

      return strStatement;

    }

    //Keeps the structure of the Database Updated according to the changes made due to 
    //checking and unchecking
    private void tvwDB_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
    {
     // Only column nodes carry a Tag. Database, group and table nodes have none and change no
     // rows, so a column is marked only when its own node is checked. Every column row is scanned
     // on each check change.
     if(e.Node.Checked)
     {
      int intID = 0;
      if(e.Node.Tag != null)
      {
        intID = int.Parse(e.Node.Tag.ToString() );
       foreach(DataRow r  in objChildTable.Rows)
       {
        if(int.Parse(r[4].ToString() ) == intID)
          r[3] = true;
       }
      }
     }
     else
     {
      int intID = 0;
      if(e.Node.Tag != null)
      {
        intID = int.Parse(e.Node.Tag.ToString() );
       foreach(DataRow r  in objChildTable.Rows)
       {
        if(int.Parse(r[4].ToString() ) == intID)
          r[3] = false;
       }
      }
     }
    }


    //Recursion used for checking all tree nodes
    private void CheckRecursive(TreeNode treeNode) 
		{
      // Setting Checked raises AfterCheck for each node visited, so checking the whole tree also
      // marks every column row.
      treeNode.Checked = true;
      foreach(TreeNode tn in treeNode.Nodes )
      {
       CheckRecursive(tn);
      }
    }

    //Calling the recursion
    private void CallRecursiveForCheck(TreeView tvw)
		{  
      // Visits each root node, one per database row, and checks its whole subtree.
      foreach (TreeNode tn in tvw.Nodes)
      {
        CheckRecursive(tn);
      }
    }


    //Recursion used for Unchecking all nodes
    private void UnCheckRecursive(TreeNode treeNode) 
		{
      // Setting Checked to false raises AfterCheck, which clears Chk on each column row, so no
      // table is generated until columns are checked again.
      treeNode.Checked = false;
      foreach(TreeNode tn in treeNode.Nodes )
      {
        UnCheckRecursive(tn);
      }
    }
    //calling the recursion for Unchecking
    private void CallRecursiveForUnCheck(TreeView tvw)
		{  
      foreach (TreeNode tn in tvw.Nodes)
      {
        UnCheckRecursive(tn);
      }
    }

    private void btnCheckAll_Click(object sender, System.EventArgs e)
    {
      // Marks every column for generation by checking every node in the tree.
      CallRecursiveForCheck(tvwDB);
    }

    private void btnUnCheckAll_Click(object sender, System.EventArgs e)
    {
      CallRecursiveForUnCheck(tvwDB);
    }

    private void btnExpandAll_Click(object sender, System.EventArgs e)
    {
      // Expands every node, down to the columns.
      tvwDB.ExpandAll();
    }

    private void btlCollapseAll_Click(object sender, System.EventArgs e)
    {
      // Collapsing changes only the display and leaves the check state and Chk flags as they are.
      tvwDB.CollapseAll();
    }
  }
}
