/*
 * Tests frmDB against the test database by reading its private fields through reflection: the tree
 * view tvwDB, the DataTable objChildTable whose rows pair a table and column name with a Chk flag,
 * and its buttons. Each test gets a fresh form, which Dispose closes, and the assembly attribute
 * runs the tests one at a time. Click shows the form and presses a button while a timer closes
 * every other open form and collects its msgbox_text.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WinDBRepresentation;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FrmDBTests : System.IDisposable
{
  // The tests' database (tests/db.sql): tables customer and orders, view customer_orders, and in schema other a table customer_orders
  readonly frmDB form = new frmDB();

  public void Dispose() => form.Dispose();

  /// <summary>
  /// A wrong name makes GetField return null, so the call here throws a NullReferenceException.
  /// </summary>
  T Field<T>(string name) => (T)typeof(frmDB).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

  TreeNode Database => Field<TreeView>("tvwDB").Nodes[0];

  /// <summary>
  /// Flattens the tree depth first, putting each node before its children.
  /// </summary>
  IEnumerable<TreeNode> All(TreeNodeCollection nodes) => nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));

  /// <summary>
  /// Single throws if the folder or name is missing or repeated within that folder, so a test fails
  /// on either case.
  /// </summary>
  TreeNode Table(string folder, string name) => Database.Nodes.Cast<TreeNode>().Single(n => n.Text == folder).Nodes.Cast<TreeNode>().Single(n => n.Text == name);

  TreeNode Column(string folder, string table, string name) => Table(folder, table).Nodes.Cast<TreeNode>().Single(n => n.Text == name);

  // The names of the columns whose rows are marked (Chk)
  string[] Marked() => Field<DataTable>("objChildTable").Select("Chk = true").Select(r => r[0] + "." + r[1]).OrderBy(s => s).ToArray();

  // Clicks a button as a user does; returns the texts of the message boxes it showed, each closed by a timer
  List<object> Click(string button)
  {
    form.Show();
    var boxes = new List<object>();
    // This is a Windows Forms timer, so Tick runs on this thread only while a modal box pumps
    // messages. Without it, PerformClick would wait on the box forever, and if no box opens, the
    // list stays empty.
    var timer = new Timer { Interval = 200 };
    timer.Tick += (s, e) =>
    {
      foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
      {
        // Every other open form must have a private msgbox_text field, or this line throws.
        boxes.Add(box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
        box.Close();
      }
    };
    timer.Start();
    Field<Button>(button).PerformClick();
    // Disposing stops the timer, so it doesn't close forms in later tests.
    timer.Dispose();
    return boxes;
  }

  [Fact]
  public void StartShowsDatabaseViewsTablesAndColumns()
  {
    Assert.Equal("backend_test", Database.Text);
    // Views come before Tables among the root's children.
    Assert.Equal(new[] { "Views", "Tables" }, Database.Nodes.Cast<TreeNode>().Select(n => n.Text));
    Assert.Equal(new[] { "customer_orders" }, Database.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
    Assert.Equal(new[] { "customer", "customer_orders", "orders" }, Database.Nodes[1].Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(s => s));
    Assert.Equal(new[] { "active", "code", "id", "joined", "name" }, Table("Tables", "customer").Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(s => s));
    // A name in two schemas: each keeps its own columns
    Assert.Equal(new[] { "name", "qty" }, Table("Views", "customer_orders").Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(s => s));
    Assert.Equal(new[] { "name", "note" }, Table("Tables", "customer_orders").Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(s => s));
    var rows = Field<DataTable>("objChildTable");
    foreach (TreeNode column in Table("Tables", "customer").Nodes)
      Assert.Equal(column.Text, rows.Select("ID = " + column.Tag).Single()[1]);
  }

  [Fact]
  public void CheckingAColumnMarksOnlyIt()
  {
    var column = Column("Tables", "orders", "qty");
    column.Checked = true;
    Assert.Equal(new[] { "orders.qty" }, Marked());
    // Checking a table or the database node doesn't mark any columns. Only column nodes change
    // Chk.
    Table("Tables", "customer").Checked = true;
    Database.Checked = true;
    Assert.Equal(new[] { "orders.qty" }, Marked());
    column.Checked = false;
    Assert.Empty(Marked());
  }

  [Fact]
  public void CheckAllChecksEveryNode()
  {
    Click("btnCheckAll");
    Assert.All(All(Database.TreeView.Nodes), n => Assert.True(n.Checked));
    // Every row of objChildTable ends up marked, so the counts match.
    Assert.Equal(Field<DataTable>("objChildTable").Rows.Count, Marked().Length);
  }

  [Fact]
  public void UnCheckAllUnchecksEveryNode()
  {
    Click("btnCheckAll");
    Click("btnUnCheckAll");
    Assert.All(All(Database.TreeView.Nodes), n => Assert.False(n.Checked));
    Assert.Empty(Marked());
  }

  [Fact]
  public void ExpandAllExpandsEveryNode()
  {
    Click("btnExpandAll");
    // Only nodes with children can expand, so leaves are left out.
    Assert.All(All(Database.TreeView.Nodes).Where(n => n.Nodes.Count > 0), n => Assert.True(n.IsExpanded));
  }

  [Fact]
  public void CollapseAllCollapsesEveryNode()
  {
    Click("btnExpandAll");
    Click("btlCollapseAll");
    Assert.All(All(Database.TreeView.Nodes).Where(n => n.Nodes.Count > 0), n => Assert.False(n.IsExpanded));
  }

  [Fact]
  public void GenerateDOWritesAClassForEachTableWithACheckedColumn()
  {
    // Old files are deleted first, so File.Exists and the reads below see only this run's output.
    foreach (var name in new[] { "customer", "orders", "customer_orders" })
      File.Delete(@"E:\Files\" + name + "DO.CS");
    foreach (TreeNode column in Table("Tables", "customer").Nodes)
      column.Checked = true;
    Column("Views", "customer_orders", "qty").Checked = true;
    Assert.Equal(new object[] { "Success" }, Click("btnDOs"));

    var customer = File.ReadAllText(@"E:\Files\customerDO.CS");
    Assert.Contains("namespace backend_test.customer", customer);
    Assert.Contains("public class customerDO", customer);
    Assert.Contains("public customerDO()", customer);
    foreach (var field in new[] { "System.Int32 id", "System.String name", "System.String code", "System.DateTime joined", "System.Object active" })
    {
      // For System.Int32 id, the expected lines are "private System.Int32 objid;" and "public
      // System.Int32 id" followed by a newline.
      Assert.Contains("private " + field.Replace(" ", " obj") + ";", customer);
      Assert.Contains("public " + field + "\n", customer);
    }
    var view = File.ReadAllText(@"E:\Files\customer_ordersDO.CS");
    Assert.Contains("private System.Int32 objqty;", view);
    // Only the view's checked qty column goes into its class.
    Assert.DoesNotContain("objname", view);
    // No orders column was checked, so no class is written for orders.
    Assert.False(File.Exists(@"E:\Files\ordersDO.CS"));
  }
}
