using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.IRAccess.Language;

namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// Implement public facing members of a Control that maintains a history of the variety of
	/// choices that a user has made.
	/// </summary>
	public abstract class UserControlWithHistory<T> : ComboBox, IUpdateableTranslation
	{
		#region Members
		private IHistory<T> history;
		#endregion  Members
		
		#region Accessors
		/// <summary>
		/// Gets or sets a reference to the history of objects.
		/// </summary>
		/// <value>
		/// The history.
		/// </value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IHistory<T> History
		{
			get
			{
				return history;
			}
			set
			{
				history = value;
				
				OnNewHistory();
			}
		}

		/// <summary>
		/// Gets or sets the current value of the history, as newest or a historic value.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public T Object
		{
			get 
			{
				T value = default(T);

				// Returns default(T) when nothing is selected or the command entry is selected.
				if (SelectedItem is T)
				{
					value = (T) SelectedItem;
				}

				return value;
			}
			set
			{
				if (null != value)
				{
					if (0 <= Items.IndexOf(value))
					{
						SelectedItem = value;
					}
					else
					{
						// Remove any existing transient item
						if (0 <= transientItemIndex)
						{
							Items.RemoveAt(transientItemIndex);
						}

						// If we have a command to update the list,
						// we need to be careful to add new value before the command
						int commandIndex = Items.IndexOf(newItemText);
						// The add-new command must stay last, so a transient value goes just
						// before it.
						if (0 <= commandIndex)
						{
							Items.Insert(commandIndex, value);

							// The inserted value now occupies the command's old index.
							transientItemIndex = commandIndex;
						}
						else
						{
							transientItemIndex = Items.Add(value);
						}
						
						SelectedIndex = transientItemIndex;
					}
				}
			}
		}
		#endregion  Accessors

		protected int transientItemIndex = -1;
		protected string newItemText = string.Empty;
		protected bool addNewItemCommand = false;
		protected object lastSelectedObject = null;
		protected int textHeight = -1;
		protected event EventHandler ObjectChanged;

		#region Constructor
		/// <summary>
		/// Default constructor
		/// </summary>
		protected UserControlWithHistory()
		{
			InitializeComponent();
			UpdateTranslations(false);
		}
		#endregion  Constructor

		#region Interface IUpdateableTranslation
		public virtual void UpdateTranslations(bool updateDynamicData)
		{
		}
		#endregion Interface IUpdateableTranslation
		
		#region Helper Methods
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// UserControlWithHistory
			// 
			this.Name = "UserControlWithHistory";
			this.DropDownHeight = 400;
			this.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ComboBoxWithHistory_DrawItem);
			this.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.ComboBoxWithHistory_MeasureItem);
			this.SelectedValueChanged += new System.EventHandler(this.ComboBoxWithHistory_SelectedValueChanged);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Guards against re-entry, since CreateNewObject or ObjectChanged handlers may change the
		/// selection and raise this event again.
		/// </summary>
		bool handlingSelectedValueChanged = false;
		private void ComboBoxWithHistory_SelectedValueChanged(object sender, EventArgs e)
		{
			if (false == handlingSelectedValueChanged)
			{
				this.handlingSelectedValueChanged = true;
				if (addNewItemCommand)
				{
					string item = this.SelectedItem as string;

					// Choosing the command entry creates a new object instead of selecting text.
					if (!String.IsNullOrEmpty(item) && item == newItemText)
					{
						CreateNewObject();
					}
					// Remembered so the edit box can show the last real object while the command
					// entry is selected.
					if (SelectedItem is T)
					{
						lastSelectedObject = SelectedItem;
					}
				}

				if (null != ObjectChanged)
				{
					ObjectChanged(this, new EventArgs());
				}
				handlingSelectedValueChanged = false;
			}
		}

		/// <summary>
		/// Create a new object and automatically add it to the list of objects.
		/// </summary>
		protected virtual void CreateNewObject()
		{
		}
	
		private void ComboBoxWithHistory_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
		{
			if (0 <= e.Index)
			{
				object item = Items[e.Index];
				if (item is string)
				{
					// String rows are measured once, using the command text, and the cached height
					// is reused for every string row.
					if (0 > textHeight)
					{
						SizeF metrics = e.Graphics.MeasureString(newItemText, Font);
						textHeight = (int) (metrics.Height + 0.5);
					}
					e.ItemHeight = textHeight;
				}
				else if (item is T)
				{
					MeasureObject((T) item, e);
				}
			}
		}
		
		/// <summary>
		/// Measure the text-block to display the child type of this combobox.
		/// Each sub-class must implement this correctly to ensure the item is sized correctly for
		/// display and that nothing that overlaps.
		/// For speed purposes the selected item is drawn pre-shrunk into the combo-box. However 
		/// the overall height of the item must be large enough to accept the combo box button 
		/// that appears at the right of the control.
		/// The drawing area is the same as the item height.
		/// The separation between selected and selector items and the text can be controlled by 
		/// adjusting the width of the drawing area.
		/// </summary>
		protected virtual void MeasureObject(object sender, MeasureItemEventArgs e)
		{
			e.ItemHeight = this.ItemHeight;
		}

		private void ComboBoxWithHistory_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			if (this.Enabled)
			{
				e.DrawBackground();
				if (0 <= e.Index)
				{
					object item = Items[e.Index];
					string text = item as string;

					// If we are just trying to edit the selected item, use the last selected object
					if ((DrawItemState.ComboBoxEdit == (e.State & DrawItemState.ComboBoxEdit)) &&
						(newItemText == text))
					{
						item = lastSelectedObject;
					}
						
					// Draw the name of the command as a command
					if (newItemText == text)
					{
						Brush brush = SystemBrushes.ControlText;
						if (DrawItemState.Selected == (e.State & DrawItemState.Selected))
						{
							brush = SystemBrushes.HighlightText;
						}
						e.Graphics.DrawString(item as string, Font, brush, e.Bounds);
					}

					// this is an object that is still really in the combo
					else if (item is T)
					{
						DrawObject((T) item, e);
					}
					else
					{
						// Items that are neither the command nor a T are drawn as a grey block.
						e.Graphics.FillRectangle(SystemBrushes.GrayText, e.Bounds);
					}
				}
				else
				{
					e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
				}

				if (DrawItemState.Focus == (e.State & DrawItemState.Focus))
				{
					e.DrawFocusRectangle();
				}
			}
		}
		
		/// <summary>
		/// Draws the object.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <param name="e">The <see cref="DrawItemEventArgs"/> instance containing the event data.</param>
		protected virtual void DrawObject(T item, DrawItemEventArgs e)
		{
		}
		
		private void OnNewHistory()
		{
			// Rebuilding the list drops any transient entry, so its index is reset to match.
			Items.Clear();

			if (null != this.History)
			{
				foreach (T item in this.History)
				{
					object itemToAdd = item;
					Items.Add(itemToAdd);
				}
			}

			if (addNewItemCommand)
			{
				// The command is added after all history items, keeping it last.
				Items.Add(newItemText);
			}
			transientItemIndex = -1;
		}
		#endregion Helper Methods
	}
}
