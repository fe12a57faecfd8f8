/*
 * A TextBox that keeps its text at the fixed length of a mask and overwrites rather than inserts:
 * each '#' in Mask is a blank slot shown as a space, and other mask characters stay in place. The
 * Mask setter finds where the field separator character sits and calls Init to show the blank
 * mask. The Text setter spreads an assigned value over the slots, stepping past separator
 * positions. While a mask is set, the KeyDown and KeyPress handlers edit the _inner_text copy one
 * character at a time, write it back through base.Text and restore the caret.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Melvavan.Controls
{
    public class MaskTextBox : TextBox
    {
        private string _mask = string.Empty;
        /// <summary>
        /// Mask with every '#' replaced by a space, used as the blank display and as the starting
        /// array in the Text setter; for mask "##-##" it is "  -  ".
        /// </summary>
        private string _mask_SPACE = string.Empty;
        /// <summary>
        /// Stays '\0' until set, and any control character here leaves the separator list empty, so
        /// no position is skipped.
        /// </summary>
        private char _field_separator;
        private char _alternative_field_separator;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Working copy of the displayed text; the key handlers turn it into an array, edit it and
        /// write it back.
        /// </summary>
        string _inner_text;
        /// <summary>
        /// Value reported by MaxLength; it becomes the mask length when a mask is applied, and the
        /// key handlers compare the caret against it.
        /// </summary>
        private int _max_length;
        /// <summary>
        /// Separator indexes in the mask. The list is rebuilt whenever Mask or Field_Separator is
        /// assigned, so it exists whenever a mask is set, which is the only time the Text setter
        /// and the key handlers read it.
        /// </summary>
        List<int> _field_separators_pos;


        public MaskTextBox()
        {
            InitializeComponent();

            this.KeyPress += new KeyPressEventHandler(MaskedTextBox_KeyPress);
            this.KeyDown += new KeyEventHandler(MaskedTextBox_KeyDown);
            // No mask is set yet, so Init only records the base limit in MaxLength and clears the
            // text.
            this.Init();
        }

        private void Init()
        {
            // Goes through the MaxLength setter: with no mask it takes the base TextBox limit, and
            // with a mask the assignment at the end of this method replaces it with the mask
            // length.
            this.MaxLength = base.MaxLength;

            // Written through base so the overridden Text setter does not run its mask logic.
            base.Text = string.Empty;
            this._inner_text = base.Text;

            if (this._mask != null && this._mask.Length > 0)
            {
                this._mask_SPACE = this._mask.Replace("#", " ");
                this._inner_text = this._mask_SPACE;

                base.Text = this._inner_text;

                this._max_length = this._mask.Length;
            }
        }

        //---------------------------------------------------------------------
        // Override  for MaskedTextBox
        //---------------------------------------------------------------------

        public override int MaxLength
        {
            get { return this._max_length; }
            set
            {
                if (this._mask != null && this._mask.Length > 0)
                {
                    // While a mask is set the limit can only shrink: with a five-character mask,
                    // assigning 10 keeps 5 and assigning 3 gives 3.
                    this._max_length = Math.Min(value, this._max_length);
                }
                else
                {
                    this._max_length = value;
                }
            }
        }

        public string TrimmedText
        {
            // Removes every space, including blank slots, but keeps separators, so "1 -34" gives
            // "1-34".
            get { return this.Text.Replace(" ", ""); }
        }

        public override string Text
        {
            get
            {
                return base.Text;

            }
            set
            {
                // An empty value fills every slot with a space, which leaves the blank mask.
                if (value != null && this._mask != null && this._mask != string.Empty)
                {
                    // A value longer than the mask is not cut here, but the loop below stops at
                    // the mask length.
                    value = value.PadRight(this._mask.Length, ' ');

                    //     if value != mask then replace non_space in mask
                    if (value != this._mask_SPACE)
                    {
                        char[] array = new char[this._mask.Length];

                        // Starting from the blank mask keeps separators and other literal
                        // characters wherever the value does not overwrite them.
                        array = this._mask_SPACE.ToCharArray();

                        // difference is the target slot, and it runs ahead of index by one for
                        // each separator passed.
                        int difference = 0;

                        for (int index = 0; (index < value.Length) && (index < this._mask.Length); index++)
                        {
                            // With mask "##-##" and separator '-', value "1234" is padded to "1234
                            // ". Slots 0 and 1 are filled, slot 2 is skipped, and slots 3 and 4
                            // are filled, giving "12-34". The padding space then reaches
                            // difference 5 and is dropped.
                            difference = this._field_separators_pos.Contains(difference) ? difference + 1 : difference;

                            if (difference < array.Length)
                            {
                                array[difference] = value[index];
                            }
                            difference++;
                        }

                        base.Text = new string(array);
                    }
                    else
                    {
                        base.Text = value;
                    }
                }

                else if (value != null && value != string.Empty)
                {
                    // Without a mask, a non-empty value is shown as given.
                    char[] array = value.ToCharArray();
                    base.Text = new string(array);
                }

                else
                {
                    base.Text = value;
                }

                // Without a mask, clearing Text keeps the last non-empty copy in _inner_text; the key
                // handlers edit that copy only while a mask is set.
                if (base.Text != null && base.Text != string.Empty)
                {
                    this._inner_text = base.Text;
                }
            }
        }

        //---------------------------------------------------------------------
        // New for this Class
        //---------------------------------------------------------------------

        // Mask
        public string Mask
        {
            get { return this._mask; }
            set
            {
                this._mask = value;
                // Positions are recomputed before Init so they match the new mask; Init then
                // resets the text to the blank mask, which discards what was typed.
                this.Get_Field_Separators_Pos();

                this.Init();
            }
        }

        private void Get_Field_Separators_Pos()
        {
            int index = -1;
            int i = 0;
            int start_index = 0;

            this._field_separators_pos = new List<int>();

            // The control-character test also covers the default '\0', so without a separator the
            // list stays empty.
            if (this._mask != null && this._mask != string.Empty && !Char.IsControl(this._field_separator))
            {
                // Collects each occurrence from left to right; for "##-##-####" with '-' the list
                // is [2, 5].
                while ((index = this._mask.IndexOf(this._field_separator, start_index)) > -1)
                {
                    this._field_separators_pos.Add(index);
                    i++;

                    start_index = index + 1;

                    if (start_index > _mask.Length)
                    {
                        break;
                    }
                }
            }
        }

        public string Field_Separator
        {
            get { return Convert.ToString(this._field_separator); }
            set
            {
                // Only the first character is used; null or empty gives '\0', which turns off
                // separator positions.
                this._field_separator = value != null && value.Length > 0 ? value[0] : '\0';

                // Recomputing here lets Field_Separator be set either before or after Mask.
                this.Get_Field_Separators_Pos();
            }
        }

        public string Alternative_Field_Separator
        {
            get { return Convert.ToString(this._alternative_field_separator); }
            set { this._alternative_field_separator = value != null && value.Length > 0 ? value[0] : '\0'; }
        }

        //---------------------------------------------------------------------
        // MaskedTextBox_KeyDown
        //---------------------------------------------------------------------

        void MaskedTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Edits _inner_text and writes it back through base.Text, so the Text setter's
            // slot-filling logic does not run again.
            char[] array = this._inner_text.ToCharArray();
            int position = base.SelectionStart;

            if (this._mask != null && this._mask.Length > 0)
            {
                // Space is marked handled and ends the handler before any edit.
                if (e.KeyCode == Keys.Space)
                {
                    e.Handled = true;
                    return;
                }

                switch (e.KeyCode)
                {
                    case System.Windows.Forms.Keys.Back:    // Backspace
                        {
                            // Backspace blanks the slot left of the caret and moves back. If that
                            // slot is a separator, the slot before it is blanked instead: with
                            // "12-34" and the caret at 3, slot 1 is cleared, giving "1 -34" with
                            // the caret at 1.
                            if (position > 0)
                            {
                                if (!this._field_separators_pos.Contains(position - 1))
                                {
                                    array[position - 1] = ' ';
                                    position--;
                                }
                                else
                                {
                                    array[position - 2] = ' ';
                                    position = position - 2;
                                }
                            }

                            e.Handled = true;

                            this._inner_text = new string(array);
                            base.Text = this._inner_text;

                            // Assigning the text moves the caret, so it is put back at the
                            // computed position.
                            base.SelectionStart = position;
                            break;
                        }

                    case System.Windows.Forms.Keys.Delete:
                        {
                            int new_position = position;

                            // Delete blanks from the caret through the last selected character, or
                            // one slot when nothing is selected.
                            if (position < this.MaxLength)
                            {
                                if (this._field_separators_pos.Contains(position))
                                {
                                    // A caret on a separator ends up one slot past it.
                                    new_position++;
                                }

                                // With "12-34", the caret at 0 and two characters selected, slots
                                // 0 and 1 are cleared to "  -34". A separator in the range is
                                // kept, and the slot after it is cleared instead.
                                for (int j = position; j <= position + ((this.SelectionLength - 1 > 0) ? (this.SelectionLength - 1) : 0); j++)
                                {
                                    if (!this._field_separators_pos.Contains(j))
                                    {
                                        array[j] = ' ';
                                    }
                                    else
                                    {
                                        array[j + 1] = ' ';
                                    }
                                }
                            }

                            position = new_position;

                            e.Handled = true;

                            this._inner_text = new string(array);
                            base.Text = this._inner_text;

                            base.SelectionStart = position;
                            break;
                        }

                    default: break;
                }
            }
        }


        //---------------------------------------------------------------------
        void MaskedTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The typed character replaces the slot at the caret, or the slot after it when the
            // caret is on a separator, and the caret moves past it: with "  -  " and the caret at
            // 2, typing '5' gives "  -5 " with the caret at 4.
            char[] array = this._inner_text.ToCharArray();
            int position = base.SelectionStart;

            if (this._mask != null && this._mask.Length > 0)
            {
                // Only codes 32 through 126 are written, and only while the caret is below
                // MaxLength.
                if (position < this.MaxLength && e.KeyChar >= 32 && e.KeyChar <= 126) // printable characters
                {

                    if (!this._field_separators_pos.Contains(position))
                    {
                        array[position] = e.KeyChar;
                        position++;
                    }
                    else
                    {
                        array[position + 1] = e.KeyChar;
                        position += 2;
                    }
                }

                // Every key is marked handled while a mask is set, so the TextBox never applies
                // its own edit; any other key just writes back the unchanged text.
                e.Handled = true;

                this._inner_text = new string(array);

                base.Text = this._inner_text;
                base.SelectionStart = position;
            }
        }

        //---------------------------------------------------------------------
        // Component
        //---------------------------------------------------------------------
        #region Components
        //---------------------------------------------------------------------

        //---------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //---------------------------------------------------------------------
        // Component
        //---------------------------------------------------------------------
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();

        }
        #endregion

        //---------------------------------------------------------------------
    }
}
