/*
 * A window that loads chosen assembly files into one shared Model and writes that model to an XMI
 * file on demand.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.IO;

namespace dotnet2xmi {
		public class MainForm : System.Windows.Forms.Form {
			private System.Windows.Forms.Button btnAdd;
			private System.Windows.Forms.ListBox listBox1;
			private System.Windows.Forms.Button btnExport;
			private System.Windows.Forms.SaveFileDialog diaSave;
			private System.Windows.Forms.OpenFileDialog diaOpen;
			/// <summary>
			/// Required designer variable.
			/// </summary>
			private System.ComponentModel.Container components = null;
			/// <summary>
			/// One model lives for the form's lifetime, each added assembly is merged into it, and
			/// every export covers all of them.
			/// </summary>
			Model model = new Model();
			public MainForm() {
				InitializeComponent();
			}
			

			/// <summary>
			/// Clean up any resources being used.
			/// </summary>
			protected override void Dispose( bool disposing ) {
				if( disposing ) {
					if (components != null) {
						components.Dispose();
					}
				}
				base.Dispose( disposing );
			}
			#region Windows Form Designer generated code
			/// <summary>
			/// Required method for Designer support - do not modify
			/// the contents of this method with the code editor.
			/// </summary>
			private void InitializeComponent() {
			this.btnAdd = new System.Windows.Forms.Button();
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.btnExport = new System.Windows.Forms.Button();
			this.diaSave = new System.Windows.Forms.SaveFileDialog();
			this.diaOpen = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// btnAdd
			// 
			this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnAdd.Location = new System.Drawing.Point(8, 376);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(104, 32);
			this.btnAdd.TabIndex = 1;
			this.btnAdd.Text = "Add assembly";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// listBox1
			// 
			this.listBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.listBox1.Location = new System.Drawing.Point(8, 8);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(592, 368);
			this.listBox1.TabIndex = 2;
			// 
			// btnExport
			// 
			this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnExport.Location = new System.Drawing.Point(496, 376);
			this.btnExport.Name = "btnExport";
			this.btnExport.Size = new System.Drawing.Size(104, 32);
			this.btnExport.TabIndex = 3;
			this.btnExport.Text = "Export XMI";
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			// 
			// diaOpen
			// 
			this.diaOpen.Multiselect = true;
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(608, 414);
			this.Controls.Add(this.btnExport);
			this.Controls.Add(this.listBox1);
			this.Controls.Add(this.btnAdd);
			this.Name = "MainForm";
			this.Text = "MainForm";
			this.ResumeLayout(false);

			}
			#endregion
			
			/// <summary>
			/// The main entry point for the application.
			/// </summary>
			[STAThread]
			public static void Main(string[] args) {
				Application.Run(new MainForm());
			}

			private void btnAdd_Click(object sender, System.EventArgs e) {
				if (diaOpen.ShowDialog() != DialogResult.OK)
					return;

				foreach (string f in diaOpen.FileNames) {
					// A file that fails to load throws out of the loop, and files handled before
					// it stay in the model and the list. Adding the same file again adds its types
					// a second time with new ids.
					model.Load(Assembly.LoadFrom(f));
					listBox1.Items.Add(f);
				}
			}

			private void btnExport_Click(object sender, System.EventArgs e) {
				TextWriter t;
				PoseidonVer2Exporter exporter;
				string result;

					if (diaSave.ShowDialog() != DialogResult.OK)
						return;

					// Create the exporter
					exporter = new PoseidonVer2Exporter(model, new PoseidonVer2Settings());
					// The whole document is built in memory before any file is created, so a
					// cancelled dialog or a failed export leaves no file behind.
					result = exporter.Export();

					// Save the stream to a file
					t = File.CreateText(diaSave.FileName);
					try {
						t.Write(result);
					} finally {
						t.Close();
					}

					MessageBox.Show("Export completed.");
			}
			
				}

}
