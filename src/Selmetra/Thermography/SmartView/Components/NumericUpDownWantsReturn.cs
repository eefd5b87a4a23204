using System;
using System.ComponentModel;
using System.Windows.Forms;

using Selmetra.Thermography.IRAccess.Language;

namespace Selmetra.Thermography.SmartView.Components
{
  /// <summary>
  /// Extended numeric up-down control.
  /// </summary>
  /// <remarks>
  /// Between user edits the focus of the form is not corrupted.
  /// </remarks>
  public class NumericUpDownWantsReturn : NumericUpDown, IUpdateableTranslation
  {
    /// <summary>
    /// Ctor #1.
    /// </summary>
    public NumericUpDownWantsReturn()
    {
      UpdateTranslations(false);
      // Leaving the control gives back the accept button that was taken away while typing.
      Leave += new EventHandler(NumericUpDownWantsReturn_Leave);
    }

    /// <summary>
    /// Update all strings to current language.
    /// </summary>
    public virtual void UpdateTranslations(bool updateDynamicData)
    {
    }

    // Leaving the control means returning the accept button has to
    // get active again. (Stored during modification of this control.)
    void NumericUpDownWantsReturn_Leave(object sender, EventArgs e)
    {
      EnableAcceptButton();
    }

    protected override void OnTextBoxKeyPress(object source, System.Windows.Forms.KeyPressEventArgs e)
    {
      base.OnTextBoxKeyPress(source, e);
      // Enter restores the accept button. Any other key removes it, so pressing Enter while
      // editing does not trigger it before the edit is finished.
      if (e.KeyChar == '\r')
      {
        EnableAcceptButton();
      }
      else
      {
        DisableAcceptButton();
      }
    }

    private void DisableAcceptButton()
    {
      // The form's button is saved before it is cleared, so it can be restored later.
      if (ParentForm != null && ParentForm.AcceptButton != null)
      {
        acceptButton = ParentForm.AcceptButton;
        ParentForm.AcceptButton = null;
      }
    }

    private void EnableAcceptButton()
    {
      if (ParentForm != null && acceptButton != null)
      {
        ParentForm.AcceptButton = acceptButton;
      }
    }

    private void InitializeComponent()
    {
      ((ISupportInitialize)this).BeginInit();
      SuspendLayout();
      ((ISupportInitialize)this).EndInit();
      ResumeLayout(false);
    }

    private IButtonControl acceptButton = null;
  }
}
