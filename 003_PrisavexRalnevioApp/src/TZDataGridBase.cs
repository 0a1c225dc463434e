using System;
using System.Windows.Forms;

namespace Prisavex.Ralnevio.App
{
	/// <summary>
	/// 台帐表格：整行选中，当前行变化时触发 OnSelectRowChanged，按 Delete 键时触发 OnDeleteRow；
	/// Count 和 Position 是所绑定数据的行数和当前行（无数据时为 -1）。
	/// </summary>
	public class TZDataGridBase : DataGrid
	{
		/// <summary>
		/// 高亮显示的行，-1 为没有
		/// </summary>
		private int selectedRowIndex = -1;

		public event EventHandler OnDeleteRow;
		public event EventHandler OnSelectRowChanged;

		public TZDataGridBase()
		{
		}

		private CurrencyManager currencyManager
		{
			get
			{
				if (this.DataSource == null || this.BindingContext == null)
					return null;
				return (CurrencyManager)this.BindingContext[this.DataSource, this.DataMember];
			}
		}

		/// <summary>
		/// 所绑定数据的行数
		/// </summary>
		public int Count
		{
			get
			{
				CurrencyManager cm = currencyManager;
				return cm == null ? 0 : cm.Count;
			}
		}

		/// <summary>
		/// 当前行；没有数据时为 -1。设置时超出末行的值落到末行。
		/// </summary>
		public int Position
		{
			get
			{
				CurrencyManager cm = currencyManager;
				if (cm == null || cm.Count == 0)
					return -1;
				return cm.Position;
			}
			set
			{
				CurrencyManager cm = currencyManager;
				if (cm == null)
					return;
				if (value >= cm.Count)
					value = cm.Count - 1;
				if (value >= 0)
					cm.Position = value;
				RefreshSelect();
			}
		}

		/// <summary>
		/// 高亮显示第 value 行（-1 取消高亮）
		/// </summary>
		public int SelectedRowIndex
		{
			get { return selectedRowIndex; }
			set
			{
				if (selectedRowIndex >= 0 && selectedRowIndex < this.Count)
					this.UnSelect(selectedRowIndex);
				selectedRowIndex = value;
				if (selectedRowIndex >= 0 && selectedRowIndex < this.Count)
					this.Select(selectedRowIndex);
			}
		}

		/// <summary>
		/// 数据重新加载或当前行变化后：高亮当前行并通知 OnSelectRowChanged
		/// </summary>
		public void RefreshSelect()
		{
			int position = this.Position;
			if (position >= 0 && this.CurrentRowIndex != position)
				this.CurrentRowIndex = position;
			this.SelectedRowIndex = position;
			if (OnSelectRowChanged != null)
				OnSelectRowChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// 把第 row 行设为当前行，表格滚动到能看见它
		/// </summary>
		public void ScrollToRow(int row)
		{
			if (row >= 0 && row < this.Count)
			{
				this.CurrentRowIndex = row;
				RefreshSelect();
			}
		}

		protected override void OnCurrentCellChanged(EventArgs e)
		{
			base.OnCurrentCellChanged(e);
			if (this.CurrentRowIndex != selectedRowIndex)
				RefreshSelect();
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (keyData == Keys.Delete && this.Count > 0)
			{
				if (OnDeleteRow != null)
					OnDeleteRow(this, EventArgs.Empty);
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}
	}
}
