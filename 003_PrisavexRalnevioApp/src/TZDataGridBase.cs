using System;
using System.Data;
using System.Reflection;
using System.Windows.Forms;

namespace Prisavex.Ralnevio.App
{
	/// <summary>
	/// 台帐表格基类：DataGrid，加上按当前数据源定位的 Position 和选中行 SelectedRowIndex。
	/// </summary>
	public class TZDataGridBase : System.Windows.Forms.DataGrid
	{
		/// <summary>
		/// Mono 的 DataGrid 在只读表格由空变为有行时出错：它先按新位置设当前单元格（那时它的行数组
		/// 还是空的），出错后这个标志一直留着，表格从此不能换行，行数组也可能不重建（见 Recover）。
		/// 没有此字段时为 null。
		/// </summary>
		private static readonly FieldInfo settingCurrentCell =
			typeof(DataGrid).GetField("setting_current_cell", BindingFlags.NonPublic | BindingFlags.Instance);

		private int selectedRowIndex = -1;
		private DataTable boundTable;
		private bool recovering;

		/// <summary>
		/// 当前行在 DataSource/DataMember 中的位置；没有数据源或没有行时为 -1，越界的值不予设置。
		/// </summary>
		public int Position
		{
			get
			{
				BindingManagerBase bm = CurrentManager;
				return bm == null || bm.Count == 0 ? -1 : bm.Position;
			}
			set
			{
				BindingManagerBase bm = CurrentManager;
				if (bm != null && value >= 0 && value < bm.Count)
					bm.Position = value;
			}
		}

		/// <summary>
		/// 选中（高亮）的行；-1 表示不选中任何行。
		/// </summary>
		public int SelectedRowIndex
		{
			get { return selectedRowIndex; }
			set
			{
				BindingManagerBase bm = CurrentManager;
				int count = bm == null ? 0 : bm.Count;
				if (selectedRowIndex >= 0 && selectedRowIndex < count)
					UnSelect(selectedRowIndex);
				selectedRowIndex = value;
				if (value >= 0 && value < count)
					Select(value);
			}
		}

		/// <summary>
		/// 进入表格时编辑当前单元格：只读而无行时没有可进入的单元格，Mono 的 DataGrid 此时仍去
		/// 编辑第 0 行而出错，故不进入。
		/// </summary>
		protected override void OnEnter(EventArgs e)
		{
			Recover();
			BindingManagerBase bm = CurrentManager;
			if (ReadOnly && bm != null && bm.Count == 0)
				return;
			base.OnEnter(e);
		}

		/// <summary>
		/// 离开表格时结束编辑：同上，只读而无行时 Mono 的 DataGrid 仍去结束第 0 行的编辑而出错，故略过。
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			BindingManagerBase bm = CurrentManager;
			if (ReadOnly && bm != null && bm.Count == 0)
				return;
			base.OnLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Recover();
			base.OnMouseDown(e);
		}

		protected override void OnBindingContextChanged(EventArgs e)
		{
			base.OnBindingContextChanged(e);
			WatchTable();
		}

		protected override void OnDataSourceChanged(EventArgs e)
		{
			base.OnDataSourceChanged(e);
			if (!recovering)
				WatchTable();
		}

		/// <summary>
		/// 看住所绑定的表：表由空变为有一行后，清掉 Mono 留下的标志，并重读列表以重建行数组。
		/// </summary>
		private void WatchTable()
		{
			if (boundTable != null)
				boundTable.RowChanged -= new DataRowChangeEventHandler(BoundTableRowChanged);
			CurrencyManager cm = CurrentManager as CurrencyManager;
			DataView view = cm == null ? null : cm.List as DataView;
			boundTable = view == null ? null : view.Table;
			if (boundTable != null)
				boundTable.RowChanged += new DataRowChangeEventHandler(BoundTableRowChanged);
		}

		private void BoundTableRowChanged(object sender, DataRowChangeEventArgs e)
		{
			BindingManagerBase bm = CurrentManager;
			if (e.Action == DataRowAction.Add && bm != null && bm.Count == 1)
				Recover();
		}

		/// <summary>
		/// 清掉 Mono 留下的标志，并重新绑定一次（换过列表管理器，行数组才按现有的行重建）；
		/// 标志未留下时不做什么。
		/// </summary>
		private void Recover()
		{
			if (recovering || settingCurrentCell == null || !(bool)settingCurrentCell.GetValue(this))
				return;
			recovering = true;
			try
			{
				settingCurrentCell.SetValue(this, false);
				object dataSource = DataSource;
				string dataMember = DataMember;
				SetDataBinding(null, "");
				SetDataBinding(dataSource, dataMember);
			}
			finally
			{
				recovering = false;
			}
		}

		private BindingManagerBase CurrentManager
		{
			get
			{
				if (DataSource == null || BindingContext == null)
					return null;
				return BindingContext[DataSource, DataMember];
			}
		}
	}
}
