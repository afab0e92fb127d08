/*
 * Tests Module1's file reading, digit counting, statistics and block averaging directly, then
 * drives Form1 through OpenFile and RunTest. Wav builds the file bytes in memory, and every test
 * writes them to one shared temporary path that Dispose deletes after each test. Since Module1
 * keeps static state and the path is shared, parallel runs are switched off.
 */
using System;
using System.IO;
using System.Linq;
using BenfordSoundTester;
using Xunit;

// Module1's state is static: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public unsafe class ModuleTests : IDisposable
{
	static readonly string sciezka = Path.GetTempFileName();
	static readonly double[] benford = Enumerable.Range(1, 9).Select(d => Math.Log10(1d + 1d / d)).ToArray();

	/// <summary>
	/// Writes a 44-byte PCM header at 8000 Hz and 16 bits, with RIFF at offset 0, WAVE at 8, the
	/// format tag at 20 and the channel count at 22, then the interleaved samples; the ASCII char
	/// arrays take one byte per char.
	/// </summary>
	static byte[] Wav(short[] probki, int kanaly)
	{
		MemoryStream plik = new MemoryStream();
		BinaryWriter w = new BinaryWriter(plik);
		w.Write("RIFF".ToCharArray()); w.Write(36 + probki.Length * 2); w.Write("WAVEfmt ".ToCharArray());
		w.Write(16); w.Write((short) 1); w.Write((short) kanaly); w.Write(8000); w.Write(8000 * kanaly * 2);
		w.Write((short) (kanaly * 2)); w.Write((short) 16); w.Write("data".ToCharArray()); w.Write(probki.Length * 2);
		foreach (short probka in probki)
			w.Write(probka);
		return plik.ToArray();
	}

	static string Zapisz(byte[] dane)
	{
		File.WriteAllBytes(sciezka, dane);
		return sciezka;
	}

	public void Dispose()
	{
		File.Delete(sciezka);
	}

	static Dane Dane(int[] probki)
	{
		Dane d = new Dane();
		Module1.utworz(&d, probki.Length);
		for (int i = 0; i < probki.Length; i++)
			Module1.wpisz(&d, probki[i], i);
		return d;
	}

	static int[] Wartosci(Dane* d)
	{
		int[] wartosci = new int[Module1.liczba_elementow(d)];
		for (int i = 0; i < wartosci.Length; i++)
			wartosci[i] = Module1.odczytaj(d, i);
		return wartosci;
	}

	/// <summary>
	/// 30 samples with first digit 1, 18 with 2, ... 4 with 9, as d, d3 and -d07, then zeros.
	/// </summary>
	static readonly int[] liczby = { 30, 18, 12, 10, 8, 7, 6, 5, 4 };
	static int[] Probki()
	{
		// Cycling through three forms checks that length and sign do not change the first digit;
		// the counts total 100, and with the 5 zeros 105 samples.
		return liczby.SelectMany((c, i) => Enumerable.Range(0, c).Select(j => new[] { i + 1, (i + 1) * 10 + 3, -((i + 1) * 100 + 7) }[j % 3]))
			.Concat(new int[5]).ToArray();
	}

	static int Wczytaj(byte[] dane)
	{
		Plik plik = new Plik();
		streaminfo info;
		byte[] bufor = null;
		return Module1.otworz(&plik, Zapisz(dane), ref bufor, &info);
	}

	[Fact]
	public void OpensStereoWavAndSplitsChannels()
	{
		// Interleaved stereo: the left channel gets 100, 2000 and 32767, the right -1, -300 and
		// -32768, so each has 3 samples including a 16-bit extreme.
		short[] probki = { 100, -1, 2000, -300, 32767, -32768 };
		Plik plik = new Plik();
		streaminfo info;
		byte[] bufor = null;
		Assert.Equal(1, Module1.otworz(Module1.inicjuj(&plik), Zapisz(Wav(probki, 2)), ref bufor, &info));
		Assert.Equal(new[] { 2, 8000, 16, 3 }, new[] { info.NumOfChans, info.SamplesPerSec, info.bitspersample, info.probe_len });
		Konwerter konwerter = new Konwerter();
		Kanaly kanaly = new Kanaly();
		Module1.przygotuj_kanaly(&konwerter, (Dane*) &kanaly, &info);
		Module1.rozdziel_kanaly(&konwerter, ref bufor, (Dane*) &kanaly, &info);
		for (int kanal = 0; kanal < 2; kanal++)
		{
			Dane* dane = (Dane*) &kanaly + kanal;
			Assert.Equal(probki.Where((p, i) => i % 2 == kanal).Select(p => (int) p), Wartosci(dane));
		}
	}

	[Fact]
	public void RefusesWhatIsNotPcmWav()
	{
		byte[] wav = Wav(new short[8], 1);
		// 40 bytes stop inside the 44-byte header.
		Assert.Equal(-1, Wczytaj(wav.Take(40).ToArray()));
		byte[] zly = (byte[]) wav.Clone();
		zly[0] = (byte) 'X';
		Assert.Equal(-2, Wczytaj(zly));
		zly = (byte[]) wav.Clone();
		zly[8] = (byte) 'X';
		Assert.Equal(-3, Wczytaj(zly));
		zly = (byte[]) wav.Clone();
		// A format tag of 3 is not PCM.
		zly[20] = 3;
		Assert.Equal(-4, Wczytaj(zly));
		zly = (byte[]) wav.Clone();
		// Zero channels give the same -4 as a wrong format tag.
		zly[22] = 0;
		Assert.Equal(-4, Wczytaj(zly));
	}

	[Fact]
	public void CountsFirstDigitsWithChiSquareAndMad()
	{
		Tester tester = new Tester();
		double* teoret = stackalloc double[9];
		Module1.rozklad_benforda(&tester, teoret, 9);
		Dane dane = Dane(Probki());
		Dane rozklad = new Dane();
		Assert.Equal(1, Module1.licz_pierwsze_cyfry(&tester, 1, &dane, &rozklad));
		// The tenth value is the total of counted digits, 100, leaving out the 5 zeros.
		Assert.Equal(liczby.Concat(new[] { 100 }), Wartosci(&rozklad));
		double wynik;
		Module1.chi_kwadrat(&tester, &rozklad, teoret, 9, &wynik);
		// Expected counts are the Benford shares times 100, the counted total.
		Assert.Equal(liczby.Select((c, i) => Math.Pow(c - benford[i] * 100, 2) / (benford[i] * 100)).Sum(), wynik, 9);
		Module1.mad(&tester, &rozklad, teoret, &wynik);
		Assert.Equal(liczby.Select((c, i) => Math.Abs(c - benford[i] * 100) / (benford[i] * 100)).Average(), wynik, 9);
		// Two leading digits: 123 begins with 12, not with 1.
		dane = Dane(new[] { 123 });
		Module1.licz_pierwsze_cyfry(&tester, 2, &dane, &rozklad);
		Assert.Equal(0, Module1.odczytaj(&rozklad, 0));
	}

	[Fact]
	public void ZForOneDigitWithPLevel()
	{
		Tester tester = new Tester();
		double* teoret = stackalloc double[9];
		Module1.rozklad_benforda(&tester, teoret, 9);
		Dane dane = Dane(Probki());
		Dane rozklad = new Dane();
		Module1.licz_pierwsze_cyfry(&tester, 1, &dane, &rozklad);
		double z, plevel;
		Assert.Equal(1, Module1.test_z(&tester, &rozklad, teoret, 9, 2, &z));
		// Digit 2 has 18 of 100, so Z compares 0.18 with its Benford share over the binomial
		// standard error for n = 100.
		double oczekiwane = (0.18 - benford[1]) / Math.Sqrt(benford[1] * (1 - benford[1]) / 100);
		Assert.Equal(oczekiwane, z, 9);
		Module1.poziom_p(&tester, z, 0, 1, &plevel);
		// The expected p-level is the standard normal density at z.
		Assert.Equal(Math.Exp(-z * z / 2) / Math.Sqrt(2 * Math.PI), plevel, 9);

		// Ten zeros leave no first digit counted, so test_z returns -1.
		Dane zera = Dane(new int[10]);
		Module1.licz_pierwsze_cyfry(&tester, 1, &zera, &rozklad);
		Assert.Equal(-1, Module1.test_z(&tester, &rozklad, teoret, 9, 1, &z));
	}

	[Fact]
	public void DividerAveragesBlocks()
	{
		Konwerter konwerter = new Konwerter();
		Dane dane = Dane(new[] { 1, 2, 3, 4, 5, 6, 7 });
		Dane wynik = new Dane();
		Assert.Equal(1, Module1.usrednij_bloki(&konwerter, &dane, &wynik, 2));
		// Pairs (1,2), (3,4) and (5,6) average to 1.5, 3.5 and 5.5, stored times 1000, and the odd
		// 7 is dropped.
		Assert.Equal(new[] { 1500, 3500, 5500 }, Wartosci(&wynik));
		Assert.Equal(-1, Module1.usrednij_bloki(&konwerter, &dane, &wynik, 7));
		wynik = Dane(new int[4]);
		// sumuj_bloki writes into a pre-sized 4-element Dane and keeps the lone 7 as a last block:
		// 3, 7, 11, 7.
		Assert.Equal(1, Module1.sumuj_bloki(&konwerter, &dane, &wynik, 2));
		Assert.Equal(new[] { 3, 7, 11, 7 }, Wartosci(&wynik));
	}

	[Fact]
	public void MeanAndVariance()
	{
		Tester tester = new Tester();
		Dane dane = Dane(new[] { 2, 4, 4, 4, 5, 5, 7, 9 });
		double srednia, wariancja;
		Module1.oblicz_srednia(&tester, &dane, &srednia);
		Module1.oblicz_wariancje(&tester, &dane, srednia, &wariancja);
		// The mean is 40 / 8 = 5; squared deviations sum to 32, and 32 / 8 = 4 shows the variance
		// divides by n.
		Assert.Equal(5d, srednia);
		Assert.Equal(4d, wariancja);
	}

	static Form1 Otworz(short[] probki, int kanaly)
	{
		Form1 okno = new Form1();
		okno.OpenFile(Zapisz(Wav(probki, kanaly)));
		Assert.True(Module1.file_opened);
		return okno;
	}

	[Fact]
	public void FormOpensAndTestsChannel()
	{
		int[] prawy = Probki();
		// Frames are (0, p), so channel 1 is silent and channel 2 holds the 105 test samples.
		Form1 okno = Otworz(prawy.SelectMany(p => new[] { (short) 0, (short) p }).ToArray(), 2);
		okno.numericChannel.Value = 2;
		okno.RunTest();
		string[] linie = okno.textResults.Lines;
		Assert.Equal("Channel 2, divider 1: 105 samples tested", linie[0]);
		// linie[2] is digit 1's row: 30 counted, share 30 / 100 and Benford 0.3010.
		Assert.Equal(new[] { "1", "30", "0.3000", "0.3010" }, linie[2].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
		Assert.StartsWith("Chi-square: ", linie[11]);
		// Rows for digits 1 to 9 fill linie[2] to linie[10], so chi-square is linie[11];
		// Substring(12) drops its label, and the tolerance covers G6 rounding.
		Assert.Equal(Module1.TestResult, double.Parse(linie[11].Substring(12)), 0.001);
		Assert.Equal(string.Format("Mean: {0:G6}", prawy.Average()), linie[12]);
	}

	[Fact]
	public void FormTestsEachPart()
	{
		short[] probki = Enumerable.Repeat((short) 1, 50).Concat(Enumerable.Repeat((short) 9, 50)).ToArray();
		Form1 okno = Otworz(probki, 1);
		okno.checkParts.Checked = true;
		okno.numericParts.Value = 2;
		okno.RunTest();
		string[] linie = okno.textResults.Lines;
		Assert.StartsWith("Part 1: 0 to 50: Chi-square: ", linie[1]);
		Assert.StartsWith("Part 2: 50 to 100: Chi-square: ", linie[2]);
		// A part of only digit 1 gives (50 - 50p)^2 / 50p for digit 1 plus 50 times each other
		// share, which sums to 50(1 - p) / p; part 2 works the same for digit 9.
		Assert.Equal(50 * (1 - benford[0]) / benford[0], double.Parse(linie[1].Split(' ').Last()), 0.01);
		Assert.Equal(50 * (1 - benford[8]) / benford[8], double.Parse(linie[2].Split(' ').Last()), 0.01);
	}
}
