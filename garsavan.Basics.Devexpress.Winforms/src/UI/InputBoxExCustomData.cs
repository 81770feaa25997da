/*
 * A modal picker dialog lets the user choose one or several values of type T from a given
 * sequence. The constructor stores its inputs, builds the designer controls, and calls IniInput to
 * fill one of three editors: the designer list box, a runtime ComboBoxEdit for a single choice, or
 * the designer checked combo for several. It then sets the start position. OK stays disabled until
 * something is selected, and clicking it sets DialogResult.OK, copies the chosen values into
 * ResultValues and closes; ResultValues starts as an empty list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using garsavan.Basics.Devexpress.Winforms.Helpers.InputBoxEx;

namespace garsavan.Basics.Devexpress.Winforms.UI
{
    public partial class InputBoxExCustomData<T> : XtraForm
    {
        public List<T> ResultValues { get; internal set; } = new List<T>();
        private bool _onlyOneValue;
        private IEnumerable<T> dataToDisplay;
        private IEnumerable<T> defaultValues;
        private bool useListBox;
        private OptionsCustomDataInput options;
        private ComboBoxEdit _cbo;

        internal InputBoxExCustomData(
            IEnumerable<T> dataToDisplay,
            IEnumerable<T> defaultValues,
            bool useListBox,
            OptionsCustomDataInput options)
        {
            this.dataToDisplay = dataToDisplay;
            this.defaultValues = defaultValues;
            this.useListBox = useListBox;
            this.options = options;
            // Null options give false here, but the type test below then throws, so a null options
            // object never gets past the constructor.
            _onlyOneValue = options?.OnlyOneValue == true;
            InitializeComponent();

            // IniInput must come after InitializeComponent because it configures and resizes the
            // designer-created controls.
            if (options is OptionsCustomDataInput customDataOptions)
            {
                IniInput(customDataOptions);
            }
            else
            {
                throw new NotImplementedException("Falsche InputBoxExHelper.Options übergeben.");
            }

            if (options.StartupPositionAtMouseLocation)
            {
                StartPosition = FormStartPosition.Manual;
                var location = Control.MousePosition;
                // Centres the window on the cursor: with the mouse at (800, 600) and a 420 by 330
                // window, Location becomes (590, 435).
                Location = new Point(location.X - (Width / 2), location.Y - (Height / 2));
            }
            else if (options.StartupPositionCustom is Point location)
            {
                StartPosition = FormStartPosition.Manual;
                // The flag chooses whether the custom point is the upper-left corner or the centre
                // of the window.
                Location = options.StartupPositionCustomUpperLeftCorner
                    ? new Point(location.X, location.Y)
                    : new Point(location.X - (Width / 2), location.Y - (Height / 2));
            }
            else
            {
                StartPosition = Owner != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
            }
        }

        private void IniInput(OptionsCustomDataInput options)
        {
            // Items are turned into an object array so the same array can be passed to AddRange on
            // any of the three editors.
            var itemsToDisplay = dataToDisplay.Select(x =>
            {
                var v = x;
                return v;
            }).Cast<object>().ToArray();

            listBoxControl1.MultiColumn = false;
            listBoxControl1.SelectionMode = _onlyOneValue ? SelectionMode.One : SelectionMode.MultiExtended;
            checkedComboBoxEdit1.Properties.AllowMultiSelect = !_onlyOneValue;

            if (useListBox)
            {
                listBoxControl1.Visible = true;
                checkedComboBoxEdit1.Visible = false;

                listBoxControl1.Items.AddRange(itemsToDisplay);

                if (defaultValues?.Any() == true)
                {
                    // Only the first default value is preselected in list box mode; further
                    // defaults are ignored.
                    listBoxControl1.SelectedItem = defaultValues.First();
                }
                else
                {
                    // With no defaults nothing is selected, so OK starts disabled.
                    listBoxControl1.SelectedIndex = -1;
                }

                listBoxControl1.SelectedIndexChanged += (_, __) =>
                {
                    btnOk.Enabled = listBoxControl1.SelectedIndex >= 0;
                };

                btnOk.Enabled = listBoxControl1.SelectedIndex >= 0;
            }
            else
            {
                if (_onlyOneValue)
                {
                    checkedComboBoxEdit1.Visible = false;
                    // The single-choice editor is created at runtime at the checked combo's
                    // bounds, and a non-null _cbo is what GetCheckedItems uses to tell this mode
                    // apart.
                    _cbo = new ComboBoxEdit();
                    this.Controls.Add(_cbo);
                    _cbo.Left = checkedComboBoxEdit1.Left;
                    _cbo.Top = checkedComboBoxEdit1.Top;
                    _cbo.Width = checkedComboBoxEdit1.Width;
                    _cbo.Height = checkedComboBoxEdit1.Height;

                    _cbo.Properties.Items.AddRange(itemsToDisplay);
                    // Hiding the text editor limits the user to picking an existing item instead
                    // of typing free text.
                    _cbo.Properties.TextEditStyle = TextEditStyles.HideTextEditor;

                    if (defaultValues?.Any() == true)
                    {
                        _cbo.SelectedItem = defaultValues.First();
                    }

                    _cbo.EditValueChanged += (_, __) =>
                    {
                        btnOk.Enabled = _cbo.SelectedIndex >= 0;
                    };

                    btnOk.Enabled = _cbo.SelectedIndex >= 0;
                }
                else
                {
                    checkedComboBoxEdit1.Visible = true;
                    checkedComboBoxEdit1.Properties.Items.AddRange(itemsToDisplay);

                    if (defaultValues?.Any() == true)
                    {
                        foreach (CheckedListBoxItem item in checkedComboBoxEdit1.Properties.Items)
                        {
                            // An item is checked when its value equals any of the defaults under
                            // T.Equals; items whose value is not a T are never checked.
                            foreach (var val in defaultValues)
                                if (item.Value is T t && t.Equals(val))
                                {
                                    item.CheckState = CheckState.Checked;
                                }
                        }
                    }

                    checkedComboBoxEdit1.EditValueChanged += (_, __) =>
                    {
                        btnOk.Enabled = GetCheckedItems()?.Any() == true;
                    };

                    btnOk.Enabled = GetCheckedItems()?.Any() == true;
                }

                // Shrinks the form around the combo: Right 205 gives width 215, and Bottom 90 plus
                // button height 35 plus 20 gives height 145; the bottom-left anchored OK button
                // moves up with the edge.
                ClientSize = new Size(checkedComboBoxEdit1.Right + 10, checkedComboBoxEdit1.Bottom + btnOk.Height + 20);
                btnOk.Width = checkedComboBoxEdit1.Width;
                listBoxControl1.Visible = false;
            }

            // A single space stands in for a missing title.
            Text = options.Title ?? " ";
            lblText.Text = options.Text;

            btnOk.Click += (_, __) =>
            {
                DialogResult = DialogResult.OK;
                // Both combo modes go through GetCheckedItems, which handles the single and
                // multiple cases.
                ResultValues = useListBox ? GetSelectedListItems() : GetCheckedItems();
                ResultValues = ResultValues ?? new List<T>();
                Close();
            };
        }

        /// <summary>
        /// Collects the list box items at the selected indices in index order, skipping any item
        /// that is not a T.
        /// </summary>
        private List<T> GetSelectedListItems()
        {
            var result = new List<T>();
            foreach (var index in listBoxControl1.SelectedIndices.Cast<int>())
            {
                if (listBoxControl1.Items[index] is T val)
                    result.Add(val);
            }
            return result;
        }

        /// <summary>
        /// Returns the single combo selection when _cbo exists, otherwise every checked item whose
        /// value is a T, in item order.
        /// </summary>
        private List<T> GetCheckedItems()
        {
            var result = new List<T>();
            if (_cbo != null)
            {
                if (_cbo.SelectedItem is T val)
                { result.Add(val); }
                return result;
            }
            else
            {
                foreach (CheckedListBoxItem item in checkedComboBoxEdit1.Properties.Items)
                {
                    if (item.CheckState == CheckState.Checked)
                    {
                        if (item.Value is T val)
                            result.Add(val);
                    }
                }
                return result;
            }
        }
    }
}
