using System;
using System.Drawing;
using System.Windows.Forms;

using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.IRAccess.Language;

namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// A text box that is suitable for cell editing in DataGridView.
	/// </summary>
	public class TextBoxWithHistory : UserControlWithHistory<string>, IDataGridViewEditingControl
	{
		#region IDataGridViewEditingControl Members

		//
		// Summary:
		//     Applies the specified System.Windows.Forms.DataGridViewCellStyle to the
		//     System.Windows.Forms.DataGridViewTextBoxEditingControl.
		//
		// Parameters:
		//   dataGridViewCellStyle:
		//     The System.Windows.Forms.DataGridViewCellStyle to apply to the cell.
		void IDataGridViewEditingControl.ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
		{
			BackColor = dataGridViewCellStyle.BackColor;
			ForeColor = dataGridViewCellStyle.ForeColor;
			// Only colours and font are copied from the cell style; alignment and padding are
			// ignored.
			Font = dataGridViewCellStyle.Font;
		}
		
		//
		// Summary:
		//     Gets or sets the System.Windows.Forms.DataGridView that contains the editing
		//     control.
		//
		// Returns:
		//     The System.Windows.Forms.DataGridView that contains the editing control.
		DataGridView IDataGridViewEditingControl.EditingControlDataGridView
		{
			get
			{
				// The control never reports its grid, row or change state; these values are fixed
				// whatever the grid assigns.
				return null;
			}
			set
			{
			}
		}
		//
		// Summary:
		//     Gets or sets the formatted value of the cell being edited.
		//
		// Returns:
		//     An System.Object that represents the formatted value of the cell being edited.
		object IDataGridViewEditingControl.EditingControlFormattedValue
		{
			get
			{
				return this.Text;
			}
			set
			{
				// The grid must pass a string, since the cast throws for any other non-null type.
				this.Text = (string) value;
			}
		}
		//
		// Summary:
		//     Gets or sets the index of the System.Windows.Forms.DataGridViewRow that contains
		//     the editing control.
		//
		// Returns:
		//     The index of the System.Windows.Forms.DataGridViewRow that contains the
		//     editing control.
		int IDataGridViewEditingControl.EditingControlRowIndex
		{
			get
			{
				return -1;
			}
			set
			{
			}
		}
		//
		// Summary:
		//     Gets or sets a value indicating whether the cell contents have been modified.
		//
		// Returns:
		//     true if the cell contents have been modified; otherwise, false.
		bool IDataGridViewEditingControl.EditingControlValueChanged
		{
			get
			{
				// Always reports a change, so the grid treats every edit as modified.
				return true;
			}
			set
			{
			}
		}

		bool IDataGridViewEditingControl.EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
		{
			// Claims every key, so navigation keys such as arrows and Tab stay with the drop-down
			// while editing.
			return true;
		}
		//
		// Summary:
		//     Determines the cursor that is displayed when the pointer is over the System.Windows.Forms.DataGridViewCellStyle.
		//
		// Returns:
		//     A System.Windows.Forms.Cursor that represents the cursor displayed when
		//     the pointer is over the System.Windows.Forms.DataGridViewCellStyle.
		Cursor IDataGridViewEditingControl.EditingPanelCursor
		{
			get
			{
				return Cursors.Default;
			}
		}

		//
		// Summary:
		//     Retrieves the value of the cell, formatted for the System.Windows.Forms.DataGridView
		//     that the cell resides in.
		//
		// Parameters:
		//   context:
		//     A System.Windows.Forms.DataGridViewDataErrorContexts that specifies the
		//     context in which the data is needed.
		//
		// Returns:
		//     A System.Object that represents the value of the cell editing control,
		//     formatted by using the System.Windows.Forms.DataGridViewCellStyle that
		//     it belongs to.
		object IDataGridViewEditingControl.GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
		{
			return this.Text;
		}
		//
		// Summary:
		//     Prepares the currently selected cell for editing.
		//
		// Parameters:
		//   selectAll:
		//     true to select all of the cell's content; otherwise, false.
		void IDataGridViewEditingControl.PrepareEditingControlForEdit(bool selectAll)
		{
		}

		//
		// Summary:
		//     Gets a value indicating whether changing the value of the editing control
		//     repositions the cell.
		//
		// Returns:
		//     true if changing the value of the editing control repositions the cell;
		//     otherwise, false.
		bool IDataGridViewEditingControl.RepositionEditingControlOnValueChange
		{
			get
			{
				return false;
			}
		}
		#endregion
	}
}
