/*
 * Hosts a WinForms CheckBox inside a ToolStrip as a regular strip item, exposing the hosted
 * control and passing Checked straight through to it.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Selmetra.Thermography.SmartView.Components
{
  [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip)]
  public class ToolStripCheckBox : ToolStripControlHost
  {
    public ToolStripCheckBox()
      : base(new CheckBox())
    {
    }

    public CheckBox CheckBoxControl
    {
      get
      {
        // Control is the CheckBox passed to the base constructor, so the cast returns it.
        return Control as CheckBox;
      }
    }

    public bool Checked
    {
      get
      {
        return CheckBoxControl.Checked;
      }

      set
      {
        CheckBoxControl.Checked = value;
      }
    }
  }
}
