/*
 * A read-only DataGrid that keeps its rows, current row and highlight in step with the bound data
 * under Mono. Every path that changes the binding ends in WatchListManager, which follows the
 * current CurrencyManager. A whole-list reset (ItemChanged with index -1), or a position move past
 * the rows the grid has built, triggers Rebind, which unbinds and rebinds while keeping the
 * current row. Highlighting goes through SelectedRowIndex and ShowCurrentRow, which raise
 * OnSelectRowChanged. Calls that can run before rows exist are retried after pending messages or
 * guarded against index errors.
 */
using System;
using System.Windows.Forms;

namespace Prisavex.Ralnevio.App
{
	/// <summary>
	/// 台帐表格：整行选中，当前行变化时触发 OnSelectRowChanged，按 Delete 键时触发 OnDeleteRow（没有人处理它时触发 KeyDown）；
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

		/// <summary>
		/// 数据源；DataMember 不是新数据源中的表时先清空它（设计器先写了 DataMember）
		/// </summary>
		public new object DataSource
		{
			get { return base.DataSource; }
			set
			{
				System.Data.DataSet dataSet = value as System.Data.DataSet;
				if (value is System.Data.DataViewManager)
					dataSet = ((System.Data.DataViewManager)value).DataSet;
				// DataMember may be a path, so only the text before the first dot is checked as a
				// table name.
				if (dataSet != null && this.DataMember.Length > 0 && !dataSet.Tables.Contains(this.DataMember.Split('.')[0]))
					base.DataMember = string.Empty;
				base.DataSource = value;
				WatchListManager();
			}
		}

		/// <summary>
		/// 监视其重新载入的数据；Mono 的表格在数据整个重新载入（Reset）后不再画出行，要重新绑定
		/// </summary>
		private CurrencyManager watchedManager;
		private bool rebindPending;
		private bool rebinding;
		/// <summary>
		/// 表格上次建立行时的行数
		/// </summary>
		private int builtRows;

		private void WatchListManager()
		{
			CurrencyManager cm = currencyManager;
			// The rebinding flag stops recursion from Rebind's own SetDataBinding calls, which can
			// raise OnDataSourceChanged.
			if (cm == watchedManager || rebinding)
				return;
			if (watchedManager != null)
			{
				// PositionChanged is attached in Rebind rather than here, so that it is hooked up
				// before the grid's own handler.
				watchedManager.ItemChanged -= new ItemChangedEventHandler(watchedManager_ItemChanged);
				watchedManager.PositionChanged -= new EventHandler(watchedManager_PositionChanged);
			}
			watchedManager = cm;
			if (watchedManager != null)
			{
				watchedManager.ItemChanged += new ItemChangedEventHandler(watchedManager_ItemChanged);
				// 只读表格不添加新行：Mono 的表格可添加新行时，即使只读而没有行，进入、离开、点击或横向
				// 滚动时也去编辑第 0 行而越界
				if (this.ReadOnly && watchedManager.List is System.Data.DataView)
					((System.Data.DataView)watchedManager.List).AllowNew = false;
				// Binds right away so that PositionChanged is attached and builtRows is known for
				// the new manager.
				Rebind();
			}
		}

		/// <summary>
		/// 当前行一变，Mono 的表格就把当前格移过去，而它的行要到随后的通知里才按现在的数据建立（如空表
		/// 载入或加入第一行时）；移到还没建立的行会越界，此后它再不换当前行。所以先于表格（见 Rebind）：
		/// 行多了就先重新绑定
		/// </summary>
		private void watchedManager_PositionChanged(object sender, EventArgs e)
		{
			// For example, when an empty table gets its first row, Count 1 exceeds builtRows 0, so
			// the grid is rebound before it moves its current cell.
			if (!rebinding && watchedManager.Count > builtRows)
				Rebind();
		}

		private void watchedManager_ItemChanged(object sender, ItemChangedEventArgs e)
		{
			// 表格随后按现在的行数建立行
			if (e.Index == -1)
				builtRows = watchedManager.Count;
			// Only one rebind is queued per run of resets. Without a window handle,
			// OnHandleCreated queues it later.
			if (e.Index == -1 && !rebindPending)
			{
				rebindPending = true;
				if (this.IsHandleCreated)
					this.BeginInvoke(new MethodInvoker(Rebind));
			}
		}

		/// <summary>
		/// 表格还没建立时重新载入的数据（如隐藏的页里的待办清单）在建立后重新绑定
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (rebindPending)
				this.BeginInvoke(new MethodInvoker(Rebind));
		}

		/// <summary>
		/// 按现在的行重新绑定，当前行不变（有行时总有当前行）
		/// </summary>
		private void Rebind()
		{
			rebindPending = false;
			CurrencyManager cm = currencyManager;
			if (cm == null)
				return;
			int current = cm.Position;
			object dataSource = this.DataSource;
			string dataMember = this.DataMember;
			rebinding = true;
			// Unbinding first lets the PositionChanged handler be re-added before the grid
			// reattaches. Removing it before adding keeps a single subscription.
			base.SetDataBinding(null, string.Empty);
			// 在表格重新连上之前连上，当前行变化时先于表格得知
			cm.PositionChanged -= new EventHandler(watchedManager_PositionChanged);
			cm.PositionChanged += new EventHandler(watchedManager_PositionChanged);
			base.SetDataBinding(dataSource, dataMember);
			rebinding = false;
			builtRows = cm.Count;
			// Mono 的表格还没建立时不能设当前格（CurrentCell cannot be set at this time）
			if (cm.Count > 0 && this.IsHandleCreated)
				cm.Position = current < 0 ? 0 : Math.Min(current, cm.Count - 1);
		}

		/// <summary>
		/// 重新绑定前取消高亮：数据在表格解除绑定时减少了行（如操作员监控），Mono 的表格不会取消已不存在的行的
		/// 高亮，其后的按键或点击去取消它时越界
		/// </summary>
		public new void SetDataBinding(object dataSource, string dataMember)
		{
			// Clears the grid's highlighting before the rows change, and forgets the highlighted
			// index.
			ResetSelection();
			selectedRowIndex = -1;
			base.SetDataBinding(dataSource, dataMember);
			WatchListManager();
		}

		/// <summary>
		/// 经 DataGrid 类型设置的数据源（如 UserControlToDoList2）也要监视
		/// </summary>
		protected override void OnDataSourceChanged(EventArgs e)
		{
			base.OnDataSourceChanged(e);
			WatchListManager();
		}

		protected override void OnBindingContextChanged(EventArgs e)
		{
			base.OnBindingContextChanged(e);
			WatchListManager();
		}

		public new string DataMember
		{
			get { return base.DataMember; }
			set
			{
				base.DataMember = value;
				WatchListManager();
			}
		}

		private CurrencyManager currencyManager
		{
			get
			{
				if (this.DataSource == null || this.BindingContext == null)
					return null;
				// Returns null when there is no data source or binding context. Otherwise it
				// returns the manager for DataSource and DataMember.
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
				// For example, with 3 rows, 10 becomes 2. With no rows the value ends at -1 and
				// the position is left alone, but RefreshSelect still runs.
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
				// The old row is unhighlighted only if it still exists, and the new one is
				// highlighted only if it is in range. A value of -1 just clears the highlight.
				if (selectedRowIndex >= 0 && selectedRowIndex < this.Count)
					SelectRow(selectedRowIndex, false);
				selectedRowIndex = value;
				if (selectedRowIndex >= 0 && selectedRowIndex < this.Count)
					SelectRow(selectedRowIndex, true);
			}
		}

		/// <summary>
		/// Mono 的表格在数据重新载入后稍后才按新行数建立行；那时还选不了的行在消息处理完后再选
		/// </summary>
		private void SelectRow(int row, bool select)
		{
			try
			{
				if (select)
					this.Select(row);
				else
					this.UnSelect(row);
			}
			catch (IndexOutOfRangeException)
			{
				// Retries after pending messages only when selecting, and only if that row is
				// still the chosen one and still exists.
				if (select && this.IsHandleCreated)
					this.BeginInvoke(new MethodInvoker(delegate
					{
						if (selectedRowIndex == row && row < this.Count)
							try { this.Select(row); } catch (IndexOutOfRangeException) { }
					}));
			}
		}

		/// <summary>
		/// 数据重新加载或当前行变化后：高亮当前行并通知 OnSelectRowChanged
		/// </summary>
		public void RefreshSelect()
		{
			// 数据表整个重新载入后，表格按现在的行重新建立
			WatchListManager();
			// Rebinding before highlighting makes the grid rebuild its rows from the current data.
			Rebind();
			ShowCurrentRow();
		}

		/// <summary>
		/// 高亮当前行并通知 OnSelectRowChanged；不重新绑定（那会把表格的当前格放回第一行）
		/// </summary>
		private void ShowCurrentRow()
		{
			int position = this.Position;
			// Moves the grid's current row only when it differs and the handle exists.
			// SelectedRowIndex gets -1 when there is no data, which clears the highlight.
			if (position >= 0 && this.IsHandleCreated && this.CurrentRowIndex != position)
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
				// currencyManager is not null here, because Count is above zero only when a
				// manager exists.
				currencyManager.Position = row;
				RefreshSelect();
			}
		}

		protected override void OnCurrentCellChanged(EventArgs e)
		{
			base.OnCurrentCellChanged(e);
			// Reacts only when the current row differs from the highlighted one.
			if (this.CurrentRowIndex != selectedRowIndex)
			{
				ShowCurrentRow();
				// 方向键移过当前格后 Mono 的表格又清掉选中：消息处理完后再高亮
				if (this.IsHandleCreated)
					this.BeginInvoke(new MethodInvoker(delegate { this.SelectedRowIndex = this.Position; }));
			}
		}

		/// <summary>
		/// 表格是只读的，得到焦点时不进入编辑；Mono 的表格在还没有（或还没建好）行时进入编辑会越界
		/// </summary>
		protected override void OnEnter(EventArgs e)
		{
			try
			{
				base.OnEnter(e);
			}
			catch (IndexOutOfRangeException)
			{
			}
		}

		/// <summary>
		/// 失去焦点时同样不结束编辑：没有行时 Mono 的表格仍去结束第 0 行的编辑（如勾选列）而越界
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			try
			{
				base.OnLeave(e);
			}
			catch (IndexOutOfRangeException)
			{
			}
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Delete is consumed even when no handler is attached. With no rows, it falls through
			// to the base handling.
			if (keyData == Keys.Delete && this.Count > 0)
			{
				if (OnDeleteRow != null)
					OnDeleteRow(this, EventArgs.Empty);
				else
					OnKeyDown(new KeyEventArgs(keyData));
				return true;
			}
			// 没有行时 Mono 的表格移动当前格会越界：移动键不处理，Tab 移到下一个控件
			Keys key = keyData & Keys.KeyCode;
			// The range PageUp to Down covers PageUp, PageDown, End, Home and the four arrow keys.
			// Shift+Tab moves to the previous control.
			if (this.Count == 0 && (key == Keys.Tab || (key >= Keys.PageUp && key <= Keys.Down)))
			{
				Form form = this.FindForm();
				if (key == Keys.Tab && form != null)
					form.SelectNextControl(this, (keyData & Keys.Shift) == 0, true, true, true);
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// 点过的格的编辑框仍有焦点时（如行在其后都没有了），按键不经 ProcessDialogKey 而由此到表格：没有行时同样处理
		/// </summary>
		protected override bool ProcessKeyPreview(ref Message m)
		{
			// With no rows, a message with this code becomes a key, with the current modifier keys
			// added, and is handled by ProcessDialogKey.
			if (m.Msg == 0x100 && this.Count == 0)
				return ProcessDialogKey((Keys)m.WParam.ToInt32() | Control.ModifierKeys);
			return base.ProcessKeyPreview(ref m);
		}
	}
}
