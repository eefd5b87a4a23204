/*
 * Shows the members of any enum type in a drop-down list, with each entry labelled by text from
 * the language lookup, and reports selection changes through its own SelectedValueChanged event.
 * Assigning EnumeratedType rebuilds the list: SetupItems turns each enum value into an EnumItem
 * whose display text comes from GetEnumValueName, and SetDataSource binds that list so the combo
 * box shows DisplayText and returns EnumValue as its SelectedValue. The shared initializing flag
 * stops the inner combo box's change notifications from being passed on while the list is being
 * rebuilt. RemoveValue drops one value from the bound list and binds it again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Selmetra.Thermography.IRAccess.Language;
using System.Resources;

namespace Selmetra.Thermography.SmartView.Components
{
    public class EnumComboBox : UserControl, IUpdateableTranslation
    {
        /// <summary>
        /// Null until a type is assigned; the setter puts it back to null when the assigned type is
        /// not an enum.
        /// </summary>
        private Type enumeratedType;

        private ResourceManager resources;

        /// <summary>
        /// While true, comboBox_SelectedValueChanged does not forward events, so rebinding the list
        /// raises no SelectedValueChanged to callers.
        /// </summary>
        private bool initializing;

        private System.ComponentModel.Container components = null;

        private ComboBox comboBox;

        public event EventHandler SelectedValueChanged;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Type EnumeratedType
        {
            get
            {
                return enumeratedType;
            }
            set
            {
                enumeratedType = value;
                // The drop-down is usable only when an enum type is set; a null type leaves it
                // disabled and empty.
                comboBox.Enabled = ((EnumeratedType != null) && (EnumeratedType.IsEnum));
                if (EnumeratedType != null)
                {
                    resources = new ResourceManager(EnumeratedType);
                    if (!EnumeratedType.IsEnum)
                    {
                        enumeratedType = null;
                        // The field was cleared just before the throw, so the getter in the
                        // message text returns null and ToString is called on it.
                        throw new Exception(EnumeratedType.ToString() + " is not an enumerated type.");
                    }
                }
                // Also runs for a null type, which clears the list.
                SetupItems();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object SelectedValue
        {
            get
            {
                return comboBox.SelectedValue;
            }
            set
            {
                // A null value is ignored and raises no event; any other value raises
                // SelectedValueChanged even when the combo box rejects it.
                if (value != null)
                {
                    try
                    {
                        comboBox.SelectedValue = value;
                    }
                    catch
                    {
                        // silently ignore any errors
                    }
                    FireSelectedValueChangedEvent();
                }
            }
        }

        public string SelectedText
        {
            get
            {
                return comboBox.Text;
            }
        }

        private class EnumItem
        {
            private string displayText;

            public string DisplayText
            {
                get
                {
                    return displayText;
                }
                set
                {
                    displayText = value;
                }
            }

            private object enumValue;

            public object EnumValue
            {
                get
                {
                    return enumValue;
                }
                set
                {
                    enumValue = value;
                }
            }

            public EnumItem(string newDisplayText, object newEnumValue)
            {
                DisplayText = newDisplayText;
                EnumValue = newEnumValue;
            }
        }

        #region Setup
        public EnumComboBox()
        {
            InitializeComponent();
            // The translation method is empty, so this call has no effect.
            UpdateTranslations(false);
        }

        public void UpdateTranslations(bool updateDynamicData)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.comboBox = new ComboBox();
            this.SuspendLayout();
            // 
            // comboBox
            // 
            this.comboBox.Dock = DockStyle.Fill;
            this.comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox.ItemHeight = 13;
            this.comboBox.Location = new System.Drawing.Point(0, 0);
            this.comboBox.Name = "comboBox";
            this.comboBox.Size = new System.Drawing.Size(128, 21);
            this.comboBox.TabIndex = 0;
            this.comboBox.SelectedValueChanged += new System.EventHandler(this.comboBox_SelectedValueChanged);
            // 
            // EnumComboBox
            // 
            this.Controls.Add(this.comboBox);
            this.Name = "EnumComboBox";
            this.Size = new System.Drawing.Size(128, 21);
            this.ResumeLayout(false);
        }
        #endregion Setup

        #region Private Methods
        private void SetupItems()
        {
            // The earlier flag value is saved and put back, rather than simply cleared, so that
            // nested callers such as SetDataSource leave it as they found it.
            bool oldInitializing = initializing;
            initializing = true;
            // The data source has to be removed before Items.Clear, because WinForms does not
            // allow Items to be changed while a DataSource is bound.
            comboBox.DataSource = null;
            comboBox.Items.Clear();

            if ((EnumeratedType != null) && (EnumeratedType.IsEnum))
            {
                List<EnumItem> items = new List<EnumItem>();

                // Items follow the order that Enum.GetValues returns them in, and each one keeps
                // the boxed enum value as its EnumValue.
                foreach (object o in Enum.GetValues(EnumeratedType))
                {
                    string enumValueName = GetEnumValueName(o);

                    items.Add(new EnumItem(enumValueName, o));
                }

                SetDataSource(items);
            }

            initializing = oldInitializing;
        }

        private void SetDataSource(List<EnumItem> items)
        {
            bool oldInitializing = initializing;
            initializing = true;
            comboBox.DataSource = items;
            comboBox.DisplayMember = "DisplayText";
            initializing = oldInitializing;
            // Setting ValueMember is what makes SelectedValue return the EnumItem's EnumValue
            // rather than the EnumItem object.
            comboBox.ValueMember = "EnumValue";
        }

        private string GetEnumValueName(object enumValue)
        {
            string enumValueName = Enum.GetName(EnumeratedType, enumValue);

            // the first key is worded like MEASUREMENTOPERATORENUM_AVERAGE in the language file
            string displayText = string.Empty;
            try
            {
                // The first key is the type name and the member name, both upper-cased and joined
                // by an underscore; for example, a type Mode with a member Auto gives MODE_AUTO.
                displayText = LanguageLookup.GetString(EnumeratedType.Name.ToUpper() + "_" + enumValueName.ToUpper());
            }
            catch
            {
                // just in case not key is present for the first key
                // use second key which often exists so that no items are empty items
            }

            // second key is often used when there's no context or only one type of meaning 
            // making the assumption that you want one language association for the key term
            if (string.IsNullOrEmpty(displayText))
            {
                // The second lookup uses the member name exactly as declared, and an exception
                // thrown here is not caught.
                displayText = LanguageLookup.GetString(enumValueName);
            }
            return displayText;
        }

        private void comboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            if (!initializing)
            {
                FireSelectedValueChangedEvent();
            }
        }

        private void FireSelectedValueChangedEvent()
        {
            if (SelectedValueChanged != null)
            {
                SelectedValueChanged(this, new EventArgs());
            }
        }
        #endregion Private Methods

        public void RemoveValue(object enumValue)
        {
            if (EnumeratedType != null)
            {
                // The data source is only ever a List<EnumItem> set through SetDataSource, so the
                // cast holds while a type is set.
                List<EnumItem> list = (List<EnumItem>)comboBox.DataSource;
                if (list != null)
                {
                    foreach (EnumItem item in list)
                    {
                        // Only the first matching item is removed, and the method returns straight
                        // away, so the foreach never goes on over the changed list.
                        if (item.EnumValue.Equals(enumValue))
                        {
                            list.Remove(item);
                            // A List<T> does not notify the combo box of removals, so the list is
                            // unbound, cleared and bound again to refresh what is shown.
                            comboBox.DataSource = null;
                            comboBox.Items.Clear();
                            SetDataSource(list);
                            return;
                        }
                    }
                }
            }
        }
    }
}
