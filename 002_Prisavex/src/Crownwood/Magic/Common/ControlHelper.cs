/*
 * Removes child controls while the owning form's focus sits on a hidden, temporary button, so the
 * form's active control is not the one being removed at that moment. Each method adds the button,
 * makes it active, does the removal, then disposes and removes the button. When no form is found,
 * the removal happens without the focus step.
 */
using System;
using System.Windows.Forms;

namespace Crownwood.Magic.Common
{
	public class ControlHelper
	{
		public static void RemoveAll(Control control)
		{
			if(control != null) 
			{
				if(control.Controls.Count > 0)
				{
					Button btn = null;
					Form form = control.FindForm();
					
					if(form != null)
					{
						btn = new Button();
						btn.Visible = false;
						form.Controls.Add(btn);
						form.ActiveControl = btn;
					}

					control.Controls.Clear();

					if(form != null)
					{
						btn.Dispose();
						form.Controls.Remove(btn);
					}
				}
			}
		}

		public static void Remove(Control.ControlCollection coll, Control item)
		{
			if(coll != null && item != null)
			{
				Button btn = null;
				Form form = item.FindForm();
					
				if(form != null)
				{
					btn = new Button();
					btn.Visible = false;
					form.Controls.Add(btn);
					form.ActiveControl = btn;
				}

				coll.Remove(item);

				if(form != null)
				{
					btn.Dispose();
					form.Controls.Remove(btn);
				}
			}
		}

		/// <summary>
		/// A null collection, or an index outside 0 to Count-1, is ignored silently rather than
		/// throwing.
		/// </summary>
		public static void RemoveAt(Control.ControlCollection coll, int index)
		{
			if(coll != null && index >= 0 && index < coll.Count)
				Remove(coll, coll[index]);
		}

		/// <summary>
		/// Detaches form by clearing its Parent. Focus is parked on the form that holds source, or
		/// on source itself when it is a ContainerControl that is not on a form.
		/// </summary>
		public static void RemoveForm(Control source, Form form)
		{
			// Find the container
			ContainerControl container = source.FindForm();

			// Fallback to the source if not top level
			if(container == null)
				container = source as ContainerControl;
			
			Button btn = new Button();
			btn.Visible = false;
			container.Controls.Add(btn);
			container.ActiveControl = btn;

			form.Parent = null;

			btn.Dispose();
			container.Controls.Remove(btn);
		}
	}
}
