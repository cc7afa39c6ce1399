namespace CORE.Grasshopper
{
    partial class SectionSelectorForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            OKbutton = new System.Windows.Forms.Button();
            availableSectionsListBox = new System.Windows.Forms.ListBox();
            sectionTypeComboBox = new System.Windows.Forms.ComboBox();
            selectSectionButton = new System.Windows.Forms.Button();
            selectedSectionsListBox = new System.Windows.Forms.ListBox();
            deleteSectionButton = new System.Windows.Forms.Button();
            moveUpButton = new System.Windows.Forms.Button();
            moveDownButton = new System.Windows.Forms.Button();
            deleteAllSectionButton = new System.Windows.Forms.Button();
            selectAllSectionButton = new System.Windows.Forms.Button();
            moveTopButton = new System.Windows.Forms.Button();
            moveBottomButton = new System.Windows.Forms.Button();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            unitsComboBox = new System.Windows.Forms.ComboBox();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // OKbutton
            // 
            OKbutton.Anchor = System.Windows.Forms.AnchorStyles.None;
            OKbutton.Location = new System.Drawing.Point(386, 5);
            OKbutton.Name = "OKbutton";
            OKbutton.Size = new System.Drawing.Size(75, 25);
            OKbutton.TabIndex = 2;
            OKbutton.Text = "OK";
            OKbutton.UseVisualStyleBackColor = true;
            OKbutton.Click += OKbutton_Click;
            // 
            // availableSectionsListBox
            // 
            tableLayoutPanel1.SetColumnSpan(availableSectionsListBox, 2);
            availableSectionsListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            availableSectionsListBox.FormattingEnabled = true;
            availableSectionsListBox.HorizontalScrollbar = true;
            availableSectionsListBox.Location = new System.Drawing.Point(3, 38);
            availableSectionsListBox.Name = "availableSectionsListBox";
            tableLayoutPanel1.SetRowSpan(availableSectionsListBox, 6);
            availableSectionsListBox.Size = new System.Drawing.Size(236, 314);
            availableSectionsListBox.TabIndex = 11;
            // 
            // sectionTypeComboBox
            // 
            sectionTypeComboBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            sectionTypeComboBox.FormattingEnabled = true;
            sectionTypeComboBox.Location = new System.Drawing.Point(131, 7);
            sectionTypeComboBox.Name = "sectionTypeComboBox";
            sectionTypeComboBox.Size = new System.Drawing.Size(100, 21);
            sectionTypeComboBox.TabIndex = 1;
            sectionTypeComboBox.SelectedIndexChanged += sectionTypeComboBox_SelectedIndexChanged;
            // 
            // selectSectionButton
            // 
            selectSectionButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            selectSectionButton.Image = Properties.Resources.ArrowRight;
            selectSectionButton.Location = new System.Drawing.Point(254, 128);
            selectSectionButton.Name = "selectSectionButton";
            selectSectionButton.Size = new System.Drawing.Size(36, 25);
            selectSectionButton.TabIndex = 3;
            selectSectionButton.UseVisualStyleBackColor = true;
            selectSectionButton.Click += selectSectionButton_Click;
            // 
            // selectedSectionsListBox
            // 
            selectedSectionsListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            selectedSectionsListBox.FormattingEnabled = true;
            selectedSectionsListBox.HorizontalScrollbar = true;
            selectedSectionsListBox.Location = new System.Drawing.Point(305, 38);
            selectedSectionsListBox.Name = "selectedSectionsListBox";
            tableLayoutPanel1.SetRowSpan(selectedSectionsListBox, 6);
            selectedSectionsListBox.Size = new System.Drawing.Size(237, 314);
            selectedSectionsListBox.TabIndex = 12;
            // 
            // deleteSectionButton
            // 
            deleteSectionButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            deleteSectionButton.Image = Properties.Resources.ArrowLeft;
            deleteSectionButton.Location = new System.Drawing.Point(254, 163);
            deleteSectionButton.Name = "deleteSectionButton";
            deleteSectionButton.Size = new System.Drawing.Size(36, 25);
            deleteSectionButton.TabIndex = 4;
            deleteSectionButton.Text = "<";
            deleteSectionButton.UseVisualStyleBackColor = true;
            deleteSectionButton.Click += deleteSectionButton_Click;
            // 
            // moveUpButton
            // 
            moveUpButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            moveUpButton.Image = Properties.Resources.ArrowUp;
            moveUpButton.Location = new System.Drawing.Point(558, 163);
            moveUpButton.Name = "moveUpButton";
            moveUpButton.Size = new System.Drawing.Size(36, 25);
            moveUpButton.TabIndex = 8;
            moveUpButton.UseVisualStyleBackColor = true;
            moveUpButton.Click += moveUpButton_Click;
            // 
            // moveDownButton
            // 
            moveDownButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            moveDownButton.Image = Properties.Resources.ArrowDown;
            moveDownButton.Location = new System.Drawing.Point(558, 198);
            moveDownButton.Name = "moveDownButton";
            moveDownButton.Size = new System.Drawing.Size(36, 25);
            moveDownButton.TabIndex = 9;
            moveDownButton.UseVisualStyleBackColor = true;
            moveDownButton.Click += moveDownButton_Click;
            // 
            // deleteAllSectionButton
            // 
            deleteAllSectionButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            deleteAllSectionButton.Image = Properties.Resources.ArrowDoubleLeft;
            deleteAllSectionButton.Location = new System.Drawing.Point(254, 233);
            deleteAllSectionButton.Name = "deleteAllSectionButton";
            deleteAllSectionButton.Size = new System.Drawing.Size(36, 25);
            deleteAllSectionButton.TabIndex = 6;
            deleteAllSectionButton.UseVisualStyleBackColor = true;
            deleteAllSectionButton.Click += deleteAllSectionButton_Click;
            // 
            // selectAllSectionButton
            // 
            selectAllSectionButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            selectAllSectionButton.Image = Properties.Resources.ArrowDoubleRight;
            selectAllSectionButton.Location = new System.Drawing.Point(254, 198);
            selectAllSectionButton.Name = "selectAllSectionButton";
            selectAllSectionButton.Size = new System.Drawing.Size(36, 25);
            selectAllSectionButton.TabIndex = 5;
            selectAllSectionButton.UseVisualStyleBackColor = true;
            selectAllSectionButton.Click += selectAllSectionButton_Click;
            // 
            // moveTopButton
            // 
            moveTopButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            moveTopButton.Image = Properties.Resources.ArrowDoubleUp;
            moveTopButton.Location = new System.Drawing.Point(558, 128);
            moveTopButton.Name = "moveTopButton";
            moveTopButton.Size = new System.Drawing.Size(36, 25);
            moveTopButton.TabIndex = 7;
            moveTopButton.UseVisualStyleBackColor = true;
            moveTopButton.Click += moveTopButton_Click;
            // 
            // moveBottomButton
            // 
            moveBottomButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            moveBottomButton.Image = Properties.Resources.ArrowDoubleDown;
            moveBottomButton.Location = new System.Drawing.Point(558, 233);
            moveBottomButton.Name = "moveBottomButton";
            moveBottomButton.Size = new System.Drawing.Size(36, 25);
            moveBottomButton.TabIndex = 10;
            moveBottomButton.UseVisualStyleBackColor = true;
            moveBottomButton.Click += moveBottomButton_Click;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 5;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            tableLayoutPanel1.Controls.Add(unitsComboBox, 0, 0);
            tableLayoutPanel1.Controls.Add(OKbutton, 3, 0);
            tableLayoutPanel1.Controls.Add(availableSectionsListBox, 0, 1);
            tableLayoutPanel1.Controls.Add(selectedSectionsListBox, 3, 1);
            tableLayoutPanel1.Controls.Add(deleteAllSectionButton, 2, 5);
            tableLayoutPanel1.Controls.Add(selectAllSectionButton, 2, 4);
            tableLayoutPanel1.Controls.Add(deleteSectionButton, 2, 3);
            tableLayoutPanel1.Controls.Add(selectSectionButton, 2, 2);
            tableLayoutPanel1.Controls.Add(moveBottomButton, 4, 5);
            tableLayoutPanel1.Controls.Add(moveDownButton, 4, 4);
            tableLayoutPanel1.Controls.Add(moveUpButton, 4, 3);
            tableLayoutPanel1.Controls.Add(moveTopButton, 4, 2);
            tableLayoutPanel1.Controls.Add(sectionTypeComboBox, 1, 0);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 7;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            tableLayoutPanel1.Size = new System.Drawing.Size(608, 355);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // unitsComboBox
            // 
            unitsComboBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            unitsComboBox.FormattingEnabled = true;
            unitsComboBox.Location = new System.Drawing.Point(10, 7);
            unitsComboBox.Name = "unitsComboBox";
            unitsComboBox.Size = new System.Drawing.Size(100, 21);
            unitsComboBox.TabIndex = 0;
            unitsComboBox.SelectedIndexChanged += unitsComboBox_SelectedIndexChanged;
            // 
            // SectionSelectorForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(608, 355);
            Controls.Add(tableLayoutPanel1);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SectionSelectorForm";
            ShowIcon = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Section Name Selector";
            tableLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
        }



        #endregion
        private System.Windows.Forms.Button OKbutton;
        private System.Windows.Forms.ListBox availableSectionsListBox;
        private System.Windows.Forms.ComboBox sectionTypeComboBox;
        private System.Windows.Forms.Button selectSectionButton;
        private System.Windows.Forms.ListBox selectedSectionsListBox;
        private System.Windows.Forms.Button deleteSectionButton;
        private System.Windows.Forms.Button moveUpButton;
        private System.Windows.Forms.Button moveDownButton;
        private System.Windows.Forms.Button deleteAllSectionButton;
        private System.Windows.Forms.Button selectAllSectionButton;
        private System.Windows.Forms.Button moveTopButton;
        private System.Windows.Forms.Button moveBottomButton;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ComboBox unitsComboBox;
    }
}
