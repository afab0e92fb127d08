/*
 * Loads a WAV file into per-channel sample containers and compares one channel's first-digit
 * counts with the Benford distribution. OpenFile has Module1.otworz read the file, then
 * przygotuj_kanaly and rozdziel_kanaly split its samples into ObservedData, and sets file_opened,
 * which RunTest requires. RunTest copies the controls into Module1's static fields and may replace
 * the channel by block averages in ConvertedData. It then tests either the whole channel or each
 * of n parts, and TestValue runs the test picked by the radio buttons. Every native call gets
 * pointers to Module1's static structs, pinned by fixed only while that statement runs.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace BenfordSoundTester
{
	/// <summary>
	/// The main window. The program's state is Module1's static fields; the window reads its
	/// controls into them and shows what the module's functions answer.
	/// </summary>
	public class Form1 : Form
	{
		/// <summary>
		/// Indexed by -code - 1: otworz's codes -1 to -4 pick the first four messages, and -5,
		/// which OpenFile sets itself, picks the last.
		/// </summary>
		private static readonly string[] komunikaty =
		{
			"The file is too short to be a WAV file.",
			"The file is not a RIFF file.",
			"The file is not a WAVE file, or it has no data chunk.",
			"The file is not PCM, or it has no channels or no bytes per sample.",
			"The file has more channels than the program holds."
		};

		public unsafe Form1()
		{
			InitializeComponent();
			// Taking the address of a static struct field needs fixed, and the pointer is valid
			// only inside this statement.
			fixed (Plik* plik = &Module1.PlikTestowy)
				Module1.inicjuj(plik);
		}

		private void buttonOpen_Click(object sender, EventArgs e)
		{
			if (openFileDialog.ShowDialog(this) == DialogResult.OK)
				OpenFile(openFileDialog.FileName);
		}

		private void buttonTest_Click(object sender, EventArgs e)
		{
			RunTest();
		}

		/// <summary>
		/// Reads the WAV file at path and splits its samples into ObservedData's channels.
		/// </summary>
		internal unsafe void OpenFile(string path)
		{
			byte[] bufor = null;
			int wynik;
			fixed (Plik* plik = &Module1.PlikTestowy)
			fixed (streaminfo* info = &Module1.fileinfo)
				wynik = Module1.otworz(plik, path, ref bufor, info);
			// Kanaly holds two Dane, so the division gives 2, and a three-channel file is refused
			// with -5 before any channel is written.
			if (wynik == 1 && Module1.fileinfo.NumOfChans > sizeof(Kanaly) / sizeof(Dane))
				wynik = -5;
			if (wynik != 1)
			{
				MessageBox.Show(this, komunikaty[-wynik - 1], Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			fixed (Konwerter* konwerter = &Module1.Converti)
			fixed (Kanaly* kanaly = &Module1.ObservedData)
			fixed (streaminfo* info = &Module1.fileinfo)
			{
				// przygotuj_kanaly runs before rozdziel_kanaly, the order the tests also use, and
				// both treat Kanaly as an array of Dane.
				Module1.przygotuj_kanaly(konwerter, (Dane*) kanaly, info);
				Module1.rozdziel_kanaly(konwerter, ref bufor, (Dane*) kanaly, info);
			}
			Module1.file_opened = true;
			numericChannel.Maximum = Module1.fileinfo.NumOfChans;
			labelFile.Text = string.Format("{0}: {1} channel(s), {2} Hz, {3} bits, {4} samples per channel",
				Path.GetFileName(path), Module1.fileinfo.NumOfChans, Module1.fileinfo.SamplesPerSec,
				Module1.fileinfo.bitspersample, Module1.fileinfo.probe_len);
		}

		/// <summary>
		/// Tests the chosen channel's samples, averaged over the divider and divided into parts as
		/// the controls say, and shows the results.
		/// </summary>
		internal unsafe void RunTest()
		{
			if (!Module1.file_opened)
			{
				MessageBox.Show(this, "Open a WAV file first.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			// The control is 1-based while Module1.channel is 0-based: channel 2 becomes 1 and
			// selects kanal2 through the pointer arithmetic below.
			Module1.channel = (int) numericChannel.Value - 1;
			Module1.divider = (int) numericDivider.Value;
			Module1.b_PartsDivision = checkParts.Checked;
			Module1.n = (int) numericParts.Value;
			StringBuilder wyniki = new StringBuilder();
			fixed (Kanaly* kanaly = &Module1.ObservedData)
			fixed (Konwerter* konwerter = &Module1.Converti)
			fixed (Dane* przeliczone = &Module1.ConvertedData)
			fixed (Tester* tester = &Module1.MainTester)
			fixed (Dane* rozklad = &Module1.ObservedDistribution)
			fixed (double* wynik = &Module1.TestResult)
			{
				Module1.SelectedData = (Dane*) kanaly + Module1.channel;
				if (Module1.divider > 1)
				{
					// A result of -1 means the divider is not below the sample count, e.g. divider
					// 7 for 7 samples; the run stops and textResults keeps its old text.
					if (Module1.usrednij_bloki(konwerter, Module1.SelectedData, przeliczone, Module1.divider) == -1)
					{
						MessageBox.Show(this, string.Format("The divider must be below the number of samples ({0}).", Module1.liczba_elementow(Module1.SelectedData)),
							Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}
					Module1.SelectedData = przeliczone;
				}
				// The Benford table is built on the first run only and kept for later runs and for
				// TestValue.
				if (Module1.TeoreticDistribution == null)
				{
					Module1.TeoreticDistribution = (double*) Module1.@new(9 * sizeof(double));
					Module1.rozklad_benforda(tester, Module1.TeoreticDistribution, 9);
				}
				int ilosc = Module1.liczba_elementow(Module1.SelectedData);
				wyniki.AppendLine(string.Format("Channel {0}, divider {1}: {2} samples tested", Module1.channel + 1, Module1.divider, ilosc));
				if (!Module1.b_PartsDivision)
				{
					Module1.licz_pierwsze_cyfry(tester, 1, Module1.SelectedData, rozklad);
					// Index 9 holds how many samples had a first digit; zeros are not counted, so
					// 105 samples with 5 zeros give 100.
					int suma = Module1.odczytaj(rozklad, 9);
					wyniki.AppendLine("Digit     Count     Share   Benford");
					for (int cyfra = 1; cyfra <= 9; cyfra++)
					{
						int liczba = Module1.odczytaj(rozklad, cyfra - 1);
						// The share is count over that total, e.g. 30 of 100 gives 0.3000; with
						// nothing counted it shows 0.
						wyniki.AppendLine(string.Format("{0,5}{1,10}{2,10:0.0000}{3,10:0.0000}", cyfra, liczba,
							suma > 0 ? (double) liczba / suma : 0d, Module1.TeoreticDistribution[cyfra - 1]));
					}
					// Only the whole-channel run asks for the p-level; part lines leave it out.
					wyniki.AppendLine(TestValue(tester, rozklad, wynik, true));
					double srednia = 0d, wariancja = 0d;
					Module1.oblicz_srednia(tester, Module1.SelectedData, &srednia);
					Module1.oblicz_wariancje(tester, Module1.SelectedData, srednia, &wariancja);
					wyniki.AppendLine(string.Format("Mean: {0:G6}", srednia));
					wyniki.AppendLine(string.Format("Variance: {0:G6}", wariancja));
				}
				else
				{
					Dane czesc = new Dane();
					for (int i = 0; i < Module1.n; i++)
					{
						// Bounds are computed in long so i * ilosc cannot overflow int; 105
						// samples in 2 parts give 0 to 52 and 52 to 105, so each sample falls in
						// exactly one part.
						Module1.start = (int) ((long) i * ilosc / Module1.n);
						Module1.end = (int) ((long) (i + 1) * ilosc / Module1.n);
						// czesc is sized for the part, filled at part-relative indexes, tested,
						// passed to wyczysc before the next part and to usun once after the loop.
						Module1.utworz(&czesc, Module1.end - Module1.start);
						for (int probka = Module1.start; probka < Module1.end; probka++)
							Module1.wpisz(&czesc, Module1.odczytaj(Module1.SelectedData, probka), probka - Module1.start);
						Module1.licz_pierwsze_cyfry(tester, 1, &czesc, rozklad);
						wyniki.AppendLine(string.Format("Part {0}: {1} to {2}: {3}", i + 1, Module1.start, Module1.end,
							TestValue(tester, rozklad, wynik, false)));
						Module1.wyczysc(&czesc);
					}
					Module1.usun(&czesc);
				}
			}
			textResults.Text = wyniki.ToString();
		}

		/// <summary>
		/// Runs the chosen test on the first-digit counts, putting its value in TestResult.
		/// </summary>
		private unsafe string TestValue(Tester* tester, Dane* rozklad, double* wynik, bool plevel)
		{
			if (radioChi.Checked)
			{
				Module1.chi_kwadrat(tester, rozklad, Module1.TeoreticDistribution, 9, wynik);
				return string.Format("Chi-square: {0:G6}", *wynik);
			}
			if (radioMad.Checked)
			{
				Module1.mad(tester, rozklad, Module1.TeoreticDistribution, wynik);
				return string.Format("MAD: {0:G6}", *wynik);
			}
			int cyfra = (int) numericDigit.Value;
			// test_z returns -1 when no first digit was counted, e.g. an all-zero channel, and
			// *wynik is then not shown.
			if (Module1.test_z(tester, rozklad, Module1.TeoreticDistribution, 9, cyfra, wynik) == -1)
				return "Z: no first digit counted";
			string tekst = string.Format("Z for digit {0}: {1:G6}", cyfra, *wynik);
			double poziom;
			// poziom_p gets 0 and 1 with the Z value, and its result is added only when asked for
			// and when it returns 1.
			if (plevel && Module1.poziom_p(tester, *wynik, 0d, 1d, &poziom) == 1)
				tekst += string.Format(", p-level: {0:G6}", poziom);
			return tekst;
		}

		/// <summary>
		/// The channel control allows only 1 until OpenFile raises its maximum, and Chi-square
		/// starts checked.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonOpen = new System.Windows.Forms.Button();
			this.labelFile = new System.Windows.Forms.Label();
			this.labelChannel = new System.Windows.Forms.Label();
			this.numericChannel = new System.Windows.Forms.NumericUpDown();
			this.labelDivider = new System.Windows.Forms.Label();
			this.numericDivider = new System.Windows.Forms.NumericUpDown();
			this.checkParts = new System.Windows.Forms.CheckBox();
			this.numericParts = new System.Windows.Forms.NumericUpDown();
			this.radioChi = new System.Windows.Forms.RadioButton();
			this.radioZ = new System.Windows.Forms.RadioButton();
			this.numericDigit = new System.Windows.Forms.NumericUpDown();
			this.radioMad = new System.Windows.Forms.RadioButton();
			this.buttonTest = new System.Windows.Forms.Button();
			this.textResults = new System.Windows.Forms.TextBox();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			((System.ComponentModel.ISupportInitialize) (this.numericChannel)).BeginInit();
			((System.ComponentModel.ISupportInitialize) (this.numericDivider)).BeginInit();
			((System.ComponentModel.ISupportInitialize) (this.numericParts)).BeginInit();
			((System.ComponentModel.ISupportInitialize) (this.numericDigit)).BeginInit();
			this.SuspendLayout();
			//
			// buttonOpen
			//
			this.buttonOpen.Location = new System.Drawing.Point(12, 12);
			this.buttonOpen.Name = "buttonOpen";
			this.buttonOpen.Size = new System.Drawing.Size(90, 25);
			this.buttonOpen.Text = "Open...";
			this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
			//
			// labelFile
			//
			this.labelFile.AutoSize = true;
			this.labelFile.Location = new System.Drawing.Point(110, 17);
			this.labelFile.Name = "labelFile";
			this.labelFile.Text = "No file opened";
			//
			// labelChannel
			//
			this.labelChannel.AutoSize = true;
			this.labelChannel.Location = new System.Drawing.Point(12, 52);
			this.labelChannel.Name = "labelChannel";
			this.labelChannel.Text = "Channel:";
			//
			// numericChannel
			//
			this.numericChannel.Location = new System.Drawing.Point(90, 50);
			this.numericChannel.Minimum = new decimal(1);
			this.numericChannel.Maximum = new decimal(1);
			this.numericChannel.Name = "numericChannel";
			this.numericChannel.Size = new System.Drawing.Size(60, 20);
			this.numericChannel.Value = new decimal(1);
			//
			// labelDivider
			//
			this.labelDivider.AutoSize = true;
			this.labelDivider.Location = new System.Drawing.Point(170, 52);
			this.labelDivider.Name = "labelDivider";
			this.labelDivider.Text = "Divider:";
			//
			// numericDivider
			//
			this.numericDivider.Location = new System.Drawing.Point(240, 50);
			this.numericDivider.Minimum = new decimal(1);
			this.numericDivider.Maximum = new decimal(int.MaxValue);
			this.numericDivider.Name = "numericDivider";
			this.numericDivider.Size = new System.Drawing.Size(90, 20);
			this.numericDivider.Value = new decimal(1);
			//
			// checkParts
			//
			this.checkParts.AutoSize = true;
			this.checkParts.Location = new System.Drawing.Point(12, 84);
			this.checkParts.Name = "checkParts";
			this.checkParts.Text = "Parts:";
			//
			// numericParts
			//
			this.numericParts.Location = new System.Drawing.Point(90, 82);
			this.numericParts.Minimum = new decimal(1);
			this.numericParts.Maximum = new decimal(1000000);
			this.numericParts.Name = "numericParts";
			this.numericParts.Size = new System.Drawing.Size(60, 20);
			this.numericParts.Value = new decimal(1);
			//
			// radioChi
			//
			this.radioChi.AutoSize = true;
			this.radioChi.Checked = true;
			this.radioChi.Location = new System.Drawing.Point(12, 116);
			this.radioChi.Name = "radioChi";
			this.radioChi.Text = "Chi-square";
			//
			// radioZ
			//
			this.radioZ.AutoSize = true;
			this.radioZ.Location = new System.Drawing.Point(120, 116);
			this.radioZ.Name = "radioZ";
			this.radioZ.Text = "Z for digit:";
			//
			// numericDigit
			//
			this.numericDigit.Location = new System.Drawing.Point(220, 114);
			this.numericDigit.Minimum = new decimal(1);
			this.numericDigit.Maximum = new decimal(9);
			this.numericDigit.Name = "numericDigit";
			this.numericDigit.Size = new System.Drawing.Size(45, 20);
			this.numericDigit.Value = new decimal(1);
			//
			// radioMad
			//
			this.radioMad.AutoSize = true;
			this.radioMad.Location = new System.Drawing.Point(285, 116);
			this.radioMad.Name = "radioMad";
			this.radioMad.Text = "MAD";
			//
			// buttonTest
			//
			this.buttonTest.Location = new System.Drawing.Point(12, 146);
			this.buttonTest.Name = "buttonTest";
			this.buttonTest.Size = new System.Drawing.Size(90, 25);
			this.buttonTest.Text = "Test";
			this.buttonTest.Click += new System.EventHandler(this.buttonTest_Click);
			//
			// textResults
			//
			this.textResults.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
				| System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.textResults.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
			this.textResults.Location = new System.Drawing.Point(12, 182);
			this.textResults.Multiline = true;
			this.textResults.Name = "textResults";
			this.textResults.ReadOnly = true;
			this.textResults.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textResults.Size = new System.Drawing.Size(596, 300);
			//
			// openFileDialog
			//
			this.openFileDialog.Filter = "WAV files (*.wav)|*.wav|All files (*.*)|*.*";
			//
			// Form1
			//
			this.ClientSize = new System.Drawing.Size(620, 494);
			this.Controls.Add(this.buttonOpen);
			this.Controls.Add(this.labelFile);
			this.Controls.Add(this.labelChannel);
			this.Controls.Add(this.numericChannel);
			this.Controls.Add(this.labelDivider);
			this.Controls.Add(this.numericDivider);
			this.Controls.Add(this.checkParts);
			this.Controls.Add(this.numericParts);
			this.Controls.Add(this.radioChi);
			this.Controls.Add(this.radioZ);
			this.Controls.Add(this.numericDigit);
			this.Controls.Add(this.radioMad);
			this.Controls.Add(this.buttonTest);
			this.Controls.Add(this.textResults);
			this.Name = "Form1";
			this.Text = "Benford Sound Tester";
			((System.ComponentModel.ISupportInitialize) (this.numericChannel)).EndInit();
			((System.ComponentModel.ISupportInitialize) (this.numericDivider)).EndInit();
			((System.ComponentModel.ISupportInitialize) (this.numericParts)).EndInit();
			((System.ComponentModel.ISupportInitialize) (this.numericDigit)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Button buttonOpen;
		private System.Windows.Forms.Label labelFile;
		private System.Windows.Forms.Label labelChannel;
		internal System.Windows.Forms.NumericUpDown numericChannel;
		private System.Windows.Forms.Label labelDivider;
		internal System.Windows.Forms.NumericUpDown numericDivider;
		internal System.Windows.Forms.CheckBox checkParts;
		internal System.Windows.Forms.NumericUpDown numericParts;
		internal System.Windows.Forms.RadioButton radioChi;
		internal System.Windows.Forms.RadioButton radioZ;
		internal System.Windows.Forms.NumericUpDown numericDigit;
		internal System.Windows.Forms.RadioButton radioMad;
		private System.Windows.Forms.Button buttonTest;
		internal System.Windows.Forms.TextBox textResults;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
	}
}
