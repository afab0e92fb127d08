/*
 * Reads a PCM WAV file into memory, splits its interleaved samples into one integer container per
 * channel, and runs first-digit (Benford) statistics on them. A Windows Forms window is started
 * from Main. otworz parses the header into a streaminfo; przygotuj_kanaly sizes one Dane per
 * channel from that header, and rozdziel_kanaly fills them. licz_pierwsze_cyfry turns sample
 * values into leading-digit counts, which chi_kwadrat, test_z and mad compare with
 * rozklad_benforda proportions. Each Dane wraps a small int vector on unmanaged memory, and its
 * range operations share the object's p, k, zakres_ok and indeks fields.
 */
using System;
using System.Windows.Forms;

internal partial class Module1
{
  /// <summary>
  /// Returns the length of the transformed form of the source range [_string2, _end2) and writes it
  /// into [_string1, _end1) only when it fits. The caller can therefore call once to learn the size
  /// and again with a large enough buffer.
  /// </summary>
  static unsafe uint _Strxfrm(SByte* _string1, SByte* _end1, SByte* _string2, SByte* _end2, _Collvec* ploc)
  {
    uint c, e, p;
    int s;
    uint t;
    uint x = (uint) (_end1 - _string1);
    c = (uint) (_end2 - _string2);
    // uint.MaxValue stays as the result only when the mapping call reports failure by returning 0.
    t = uint.MaxValue;
    if (ploc == null)
    {
      p = ___lc_handle_func()[1];
      e = (uint) ___lc_collate_cp_func();
    }
    else
    {
      p = ploc->_Hand;
      e = ploc->_Page;
    }
    // A zero locale handle together with a zero code page means no mapping is applied, so the
    // transform is a byte copy of the same length.
    if (p == 0u && e == 0u)
    {
      // The copy is skipped when the destination is too small, but c is still returned, so a
      // result larger than x tells the caller to retry with more room.
      if (c <= x)
        memcpy(_string1, _string2, c);
      t = c;
    }
    else
    {
      // Passing a null destination with length 0 only asks for the required size.
      s = __crtLCMapStringA(null, p, 1024u, _string2, (Int32) c, null, 0, (Int32) e, 1);
      if (0 != s)
      {
        t = (UInt32) s;
        // The second call writes only after the first has confirmed that s bytes fit into the x
        // available.
        if (s <= (Int32) x)
          __crtLCMapStringA(null, p, 1024u, _string2, (Int32) c, _string1, (Int32) x, (Int32) e, 1);
      }
    }
    return t;
  }

  static void init_YesNoMaybe_Yes()
  {
    YesNoMaybe_Yes = vc_attributes.YesNoMaybe.Yes;
  }

  static void init_YesNoMaybe_No()
  {
    YesNoMaybe_No = vc_attributes.YesNoMaybe.No;
  }

  static void init_YesNoMaybe_Maybe()
  {
    YesNoMaybe_Maybe = vc_attributes.YesNoMaybe.Maybe;
  }

  static void init_AccessType_NoAccess()
  {
    AccessType_NoAccess = vc_attributes.AccessType.NoAccess;
  }

  static void init_AccessType_Read()
  {
    AccessType_Read = vc_attributes.AccessType.Read;
  }

  static void init_AccessType_Write()
  {
    AccessType_Write = vc_attributes.AccessType.Write;
  }

  static void init_AccessType_ReadWrite()
  {
    AccessType_ReadWrite = vc_attributes.AccessType.ReadWrite;
  }

  /// <summary>
  /// Placement form: no memory is allocated, and the given address is returned as the object's
  /// storage.
  /// </summary>
  static unsafe void* @new(uint __unnamed000, void* _Where)
  {
    void* @this = _Where;
    return @this;
  }

  /// <summary>
  /// Matches the placement form above, so nothing is released.
  /// </summary>
  static unsafe void delete(void* @this, void* p1)
  {
  }

  static unsafe std._Aux_cont* _Aux_cont_ctor(std._Aux_cont* @this, std._Container_base_aux* _Pcont)
  {
    @this->_Myptr = _Pcont;
    return @this;
  }

  static unsafe std._Container_base_aux* _Aux_cont_Getcont(std._Aux_cont* @this)
  {
    std._Container_base_aux* rezultat = @this->_Myptr;
    return rezultat;
  }

  static unsafe std._Container_base_aux* csv(std._Container_base_aux* p0)
  {
    return p0;
  }

  static unsafe void _Container_base_aux_dtor(std._Container_base_aux* @this)
  {
  }

  static unsafe std._Iterator_base_aux* _Iterator_base_aux_ctor(std._Iterator_base_aux* @this)
  {
    @this->_Mycont = null;
    return @this;
  }

  /// <summary>
  /// Stores the container's _Myownedaux pointer rather than the container itself, and
  /// _Iterator_base_aux_Same_container compares these stored pointers.
  /// </summary>
  static unsafe void _Iterator_base_aux_Set_container(std._Iterator_base_aux* @this, std._Container_base_aux* _Pcont)
  {
    @this->_Mycont = _Pcont->_Myownedaux;
  }

  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  static unsafe bool _Iterator_base_aux_Same_container(std._Iterator_base_aux* @this, std._Iterator_base_aux* _Other)
  {
    int rezultat;
    rezultat = (@this->_Mycont == _Other->_Mycont) ? 1 : 0;
    return rezultat != 0;
  }

  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  static unsafe bool _Iterator_base_aux_Has_container(std._Iterator_base_aux* @this)
  {
    int rezultat;
    rezultat = (@this->_Mycont != null) ? 1 : 0;
    return rezultat != 0;
  }

  static void init_infinity()
  {
    // huge_val is copied from this field, so init_infinity has to run before init_huge_val.
    infinity = System.Double.PositiveInfinity;
  }

  static double sqrtl(double _X)
  {
    return crt_sqrt(_X);
  }

  static void init_huge_val()
  {
    huge_val = infinity;
  }

  /// <summary>
  /// Integer exponent goes through repeated squaring in _Pow_int rather than a general power
  /// routine.
  /// </summary>
  static double pow(double _X, int _Y)
  {
    return _Pow_int(_X, _Y);
  }

  static double sqrt(double _X)
  {
    return sqrtl(_X);
  }

  static unsafe void bad_weak_ptr_dtor(std.tr1.bad_weak_ptr* @this)
  {
    exception_dtor((std.exception*) @this);
  }

  static unsafe void* _Ref_count_base_Get_deleter(std.tr1._Ref_count_base* @this, type_info* p1)
  {
    // Always reports that no deleter is stored.
    void* p2 = (void*) 0;
    return p2;
  }

  static void hmo()
  {
    cmf = 32;
  }

  /// <summary>
  /// The file is closed before remove is called, which lets the temporary file be deleted on
  /// systems that refuse to delete open files.
  /// </summary>
  static unsafe void usun(duza_tablica* @this)
  {
    fclose(@this->plik);
    free(@this->wybrane_dane);
    remove(@this->nazwa_pliku_tymczasowego);
  }

  static unsafe void zapisz_blok(duza_tablica* @this, double* blok, int nr_bloku, int brozmiar)
  {
    // Byte offset of a block of doubles is index × block length × 8, e.g. block 2 of 100 values
    // starts at byte 1600.
    if (0 == fseek(@this->plik, nr_bloku * brozmiar * 8, 0))
      blad(@this);
    if (0 == fwrite(blok, 8u, (UInt32) brozmiar, @this->plik))
      blad(@this);
    if (0 == fseek(@this->plik, @this->l_el * @this->wielkosc_bufora, 0))
      blad(@this);
    if (0 == fread(@this->wybrane_dane, 8u, (UInt32) @this->l_el, @this->plik))
      blad(@this);
  }

  static unsafe void blad(duza_tablica* @this)
  {
  }

  static unsafe void usun(duza_tablicachar* @this)
  {
    fclose(@this->plik);
    free(@this->wybrane_dane);
    remove(@this->nazwa_pliku_tymczasowego);
  }

  static unsafe void zapisz_blok(duza_tablicachar* @this, SByte* blok, int nr_bloku, int brozmiar)
  {
    if (0 == fseek(@this->plik, nr_bloku * brozmiar, 0))
      blad(@this);
    if (0 == fwrite(blok, 1u, (UInt32) brozmiar, @this->plik))
      blad(@this);
    if (0 == fseek(@this->plik, @this->l_el * @this->wielkosc_bufora, 0))
      blad(@this);
    if (0 == fread(@this->wybrane_dane, 1u, (UInt32) @this->l_el, @this->plik))
      blad(@this);
  }

  static unsafe void blad(duza_tablicachar* @this)
  {
  }

  /// <summary>
  /// Writes the buffered shorts back at byte wielkosc_bufora × l_el × 2 (two bytes each), then
  /// closes the file and releases the buffer.
  /// </summary>
  static unsafe void zamknij(duza_tablicashort* @this)
  {
    if (0 == fseek(@this->plik, @this->wielkosc_bufora * @this->l_el * 2, 0))
      blad(@this);
    if (0 == fwrite(@this->wybrane_dane, 2u, (UInt32) @this->l_el, @this->plik))
      blad(@this);
    fclose(@this->plik);
    delete(@this->wybrane_dane);
  }

  static unsafe void blad(duza_tablicashort* @this)
  {
  }

  internal static unsafe void usun(Dane* @this)
  {
    vector_dtor((std.vector*) @this);
  }

  /// <summary>
  /// Sets the half-open range [poczatek, koniec) that pobierz, wstaw, kopiuj and zeruj walk. koniec
  /// may equal l_probek, e.g. 0..1000 on 1000 samples. On a bad range zakres_ok is cleared, so
  /// those calls return -1 until a valid range is set.
  /// </summary>
  static unsafe int ustaw_zakres(Dane* @this, int poczatek, int koniec)
  {
    int rezultat;
    if (poczatek >= 0 && koniec >= 0 && poczatek <= koniec && (long) koniec <= @this->l_probek)
    {
      @this->p = poczatek;
      @this->k = koniec;
      @this->zakres_ok = 1;
      rezultat = 1;
    }
    else
    {
      @this->zakres_ok = 0;
      rezultat = -1;
    }
    return rezultat;
  }

  /// <summary>
  /// Sizes the vector to rozmiar, zeroes every element and selects the whole range. It always
  /// reports 1, and rozmiar is narrowed to uint and int on the way.
  /// </summary>
  internal static unsafe int utworz(Dane* @this, long rozmiar)
  {
    int rezultat;
    @this->l_probek = rozmiar;
    vector_resize((std.vector*) @this, (uint) rozmiar);
    // Resizing keeps elements already present, so this loop is what clears old values when the
    // container is reused.
    for (@this->indeks = 0; @this->indeks < rozmiar; @this->indeks = @this->indeks + 1)
      *(vector_op_Subscript((std.vector*) @this, (uint) @this->indeks)) = 0;
    ustaw_zakres(@this, 0, (Int32) rozmiar);
    rezultat = 1;
    return rezultat;
  }

  internal static unsafe int wpisz(Dane* @this, int atom, long ktory)
  {
    int rezultat;
    if (ktory >= 0 && ktory < @this->l_probek)
    {
      *(vector_op_Subscript((std.vector*) @this, (uint) ktory)) = atom;
      rezultat = 1;
    }
    else
      rezultat = -1;
    return rezultat;
  }

  /// <summary>
  /// Out-of-range reads return -1999 instead of failing, and callers cannot tell that apart from a
  /// stored -1999.
  /// </summary>
  internal static unsafe int odczytaj(Dane* @this, long ktory)
  {
    int rezultat;
    if (ktory >= 0 && ktory < @this->l_probek)
      rezultat = *(vector_op_Subscript((std.vector*) @this, (uint) ktory));
    else
      rezultat = -1999;
    return rezultat;
  }

  /// <summary>
  /// dane is indexed with the same absolute positions as the container, so it needs at least k
  /// slots, not k - p.
  /// </summary>
  static unsafe int pobierz(Dane* @this, Int32* dane)
  {
    int rezultat;
    if (1 == @this->zakres_ok)
    {
      for (@this->indeks = @this->p; @this->indeks < @this->k; @this->indeks = @this->indeks + 1)
        dane[@this->indeks] = odczytaj(@this, @this->indeks);
      rezultat = 1;
    }
    else
      rezultat = -1;
    return rezultat;
  }

  static unsafe int wstaw(Dane* @this, Int32* dane)
  {
    int rezultat;
    if (1 == @this->zakres_ok)
    {
      for (@this->indeks = @this->p; @this->indeks < @this->k; @this->indeks = @this->indeks + 1)
      {
        // Stops at the first rejected write and returns -2, leaving earlier positions in the range
        // already written.
        if (1 != wpisz(@this, dane[@this->indeks], @this->indeks))
          return -2;
      }
      rezultat = 1;
    }
    else
      rezultat = -1;
    return rezultat;
  }

  /// <summary>
  /// bufor is filled at absolute positions p..k-1 like pobierz, and rozmiark receives the count k -
  /// p. Result 0 means no valid range.
  /// </summary>
  static unsafe int kopiuj(Dane* @this, Int32* bufor, Int32* rozmiark)
  {
    int rezultat = 0;
    if (1 == @this->zakres_ok)
    {
      for (@this->indeks = @this->p; @this->indeks < @this->k; @this->indeks = @this->indeks + 1)
        bufor[@this->indeks] = *(vector_op_Subscript((std.vector*) @this, (uint) @this->indeks));
      *rozmiark = @this->k - @this->p;
      rezultat = 1;
    }
    return rezultat;
  }

  static unsafe int kopiuj(Dane* @this, Dane* zrodlo, Dane* cel)
  {
    int ilosc = liczba_elementow(zrodlo);
    int rezultat;
    if (utworz(cel, ilosc) > 0)
    {
      ustaw_zakres(cel, 0, ilosc);
      for (int i = 0; i < ilosc; i++)
        wpisz(cel, odczytaj(zrodlo, i), i);
      rezultat = 1;
    }
    else
      rezultat = -1;
    return rezultat;
  }

  static unsafe int hnq(Dane* @this)
  {
    int rezultat = 0;
    return rezultat;
  }

  static unsafe int hnr(Dane* @this)
  {
    int rezultat = 0;
    return rezultat;
  }

  static unsafe int zeruj(Dane* @this)
  {
    int rezultat;
    if (1 == @this->zakres_ok)
    {
      for (@this->indeks = @this->p; @this->indeks < @this->k; @this->indeks = @this->indeks + 1)
        wpisz(@this, 0, @this->indeks);
      rezultat = 1;
    }
    else
      rezultat = -1;
    return rezultat;
  }

  /// <summary>
  /// Empties the container and invalidates its range. It returns -1 when it is already empty, so a
  /// repeated call reports failure.
  /// </summary>
  internal static unsafe int wyczysc(Dane* @this)
  {
    int rezultat;
    if (@this->l_probek > 0L)
    {
      vector_resize((std.vector*) @this, 0u);
      @this->l_probek = 0L;
      @this->zakres_ok = 0;
      rezultat = 1;
    }
    else
      rezultat = -1;
    return rezultat;
  }

  /// <summary>
  /// l_probek is a long, and this cast narrows it to int for every caller.
  /// </summary>
  internal static unsafe int liczba_elementow(Dane* @this)
  {
    return (Int32) @this->l_probek;
  }

  internal static unsafe Plik* inicjuj(Plik* @this)
  {
    @this->isplik = 0;
    return @this;
  }

  /// <summary>
  /// Reads the whole file and checks the RIFF/WAVE header layout. Results: 1 when ready, -1 file
  /// shorter than 44 bytes, -2 bad first tag, -3 bad second tag, fmt length or data tag, -4 non-PCM
  /// format or zero channels or sample width. On success isplik is set to 1.
  /// </summary>
  internal static unsafe int otworz(Plik* @this, string nazwa, ref byte[] Buffer, streaminfo* fileinfo)
  {
    Buffer = System.IO.File.ReadAllBytes(nazwa);
    int rezultat;
    // 44 bytes is the smallest header that has a 16-byte fmt chunk followed by the data chunk
    // header.
    if (Buffer.Length >= 44)
    {
      if (82 != Buffer[0] || 73 != Buffer[1] || 70 != Buffer[2] || 70 != Buffer[3])
        rezultat = -2;
      else
      {
        // Multi-byte fields are little-endian, e.g. bytes 0x24 0x08 0x00 0x00 give 36 + 8 × 256 =
        // 2084.
        fileinfo->file_len = Buffer[4] + Buffer[5] * 256 + Buffer[6] * 256 * 256 + Buffer[7] * 256 * 256 * 256;
        if (87 != Buffer[8] || 65 != Buffer[9] || 86 != Buffer[10] || 69 != Buffer[11])
          rezultat = -3;
        else
        {
          fileinfo->fmt_chunk_len = Buffer[16] + Buffer[17] * 256 + Buffer[18] * 256 * 256 + Buffer[19] * 256 * 256 * 256;
          // Only format code 1 (integer PCM) is accepted.
          if (1 != Buffer[20] || 0 != Buffer[21])
            rezultat = -4;
          else
          {
            fileinfo->NumOfChans = Buffer[22] + Buffer[23] * 256;
            fileinfo->SamplesPerSec = Buffer[24] + Buffer[25] * 256 + Buffer[26] * 256 * 256 + Buffer[27] * 256 * 256 * 256;
            fileinfo->blockalign = Buffer[32] + Buffer[33] * 256;
            fileinfo->bitspersample = (ushort) (Buffer[34] + Buffer[35] * 256);
            // The upper bound keeps the data chunk header read at fmt_chunk_len + 20..27 inside
            // the buffer.
            if (fileinfo->fmt_chunk_len < 16 || fileinfo->fmt_chunk_len > Buffer.Length - 28)
              rezultat = -3;
            else if (100 != Buffer[fileinfo->fmt_chunk_len + 20] || 97 != Buffer[fileinfo->fmt_chunk_len + 21] || 116 != Buffer[fileinfo->fmt_chunk_len + 22] || 97 != Buffer[fileinfo->fmt_chunk_len + 23])
              rezultat = -3;
            else
            {
              fileinfo->data_len = Buffer[fileinfo->fmt_chunk_len + 24] + Buffer[fileinfo->fmt_chunk_len + 25] * 256 + Buffer[fileinfo->fmt_chunk_len + 26] * 256 * 256 + Buffer[fileinfo->fmt_chunk_len + 27] * 256 * 256 * 256;
              // The data chunk header follows the fmt body that starts at byte 20, so samples
              // begin at fmt_chunk_len + 28, e.g. 44 for the usual 16-byte fmt chunk.
              int poczatek_danych = (int) (fileinfo->fmt_chunk_len + 28);
              int dostepne = Buffer.Length - poczatek_danych;
              // A declared length larger than what remains, or one that came out negative when its
              // top byte was combined into an int, is cut to the bytes actually present.
              if (fileinfo->data_len < 0 || fileinfo->data_len > dostepne)
                fileinfo->data_len = dostepne;
              fileinfo->bytespersample = fileinfo->bitspersample / 8;
              if (fileinfo->NumOfChans <= 0 || fileinfo->bytespersample <= 0)
                rezultat = -4;
              else
              {
                // Frames per channel, e.g. 4000 data bytes of 16-bit stereo give 4000 / 2 / 2 =
                // 1000.
                fileinfo->probe_len = fileinfo->data_len / fileinfo->NumOfChans / fileinfo->bytespersample;
                @this->isplik = 1;
                rezultat = 1;
              }
            }
          }
        }
      }
    }
    else
      rezultat = -1;
    return rezultat;
  }

  /// <summary>
  /// Chi-square statistic: teoret holds proportions that are scaled by the total observed count,
  /// then (observed − expected)² / expected is summed over il_kat categories. Example: counts 30
  /// and 20 against 0.5 and 0.5 give expected 25 each and 1 + 1 = 2.
  /// </summary>
  internal static unsafe int chi_kwadrat(Tester* @this, Dane* empir, double* teoret, int il_kat, double* wynik)
  {
    int rezultat;
    if (il_kat > 0)
    {
      double suma = 0d;
      *(wynik) = 0d;
      for (int i = 0; i < il_kat; i++)
        suma = suma + odczytaj(empir, i);
      for (int i = 0; i < il_kat; i++)
      {
        double oczekiwana = teoret[i] * suma;
        double roznica = odczytaj(empir, i) - oczekiwana;
        *(wynik) = *(wynik) + roznica * roznica / oczekiwana;
      }
      rezultat = 1;
    }
    else
      rezultat = -1;
    return rezultat;
  }

  /// <summary>
  /// z statistic for one digit, cyfra counted from 1: (observed share − expected share) / sqrt(p(1
  /// − p) / n). It returns -1 when the total count is zero.
  /// </summary>
  internal static unsafe int test_z(Tester* @this, Dane* empir, double* teoret, int il_kat, int cyfra, double* wynik)
  {
    int suma = 0;
    for (int i = 0; i < il_kat; i++)
      suma = suma + odczytaj(empir, i);
    int rezultat;
    if (suma > 0)
    {
      // Example: n = 100, 35 leading ones, p = 0.301 give a difference of 0.049 and a deviation of
      // sqrt(0.0021) ≈ 0.0459, so z ≈ 1.07.
      double roznica = (double) odczytaj(empir, cyfra - 1) / suma - teoret[cyfra - 1];
      double odchstd = teoret[cyfra - 1] * (1d - teoret[cyfra - 1]) / suma;
      odchstd = sqrt(odchstd);
      *(wynik) = roznica / odchstd;
      rezultat = 1;
    }
    else
      rezultat = -1;
    return rezultat;
  }

  /// <summary>
  /// Averages |observed − expected| / expected over exactly the first nine categories, so the
  /// deviation is relative to each expected count. The result is always 1.
  /// </summary>
  internal static unsafe int mad(Tester* @this, Dane* empir, double* teoret, double* wynik)
  {
    double suma = 0d;
    double odchylenie = 0d;
    double oczekiwana = 0d;
    *(wynik) = 0d;
    for (@this->indeks = 0; @this->indeks < 9; @this->indeks = @this->indeks + 1)
      suma = suma + odczytaj(empir, @this->indeks);
    for (@this->indeks = 0; @this->indeks < 9; @this->indeks = @this->indeks + 1)
    {
      oczekiwana = teoret[@this->indeks] * suma;
      odchylenie = (odczytaj(empir, @this->indeks) - oczekiwana) / oczekiwana;
      if (odchylenie < 0d)
        odchylenie = -odchylenie;
      *(wynik) = *(wynik) + odchylenie;
    }
    *(wynik) = *(wynik) / 9d;
    return 1;
  }

  /// <summary>
  /// Fills rozklad[d − 1] with log10(1 + 1/d), e.g. 0.301 for d = 1 and 0.046 for d = 9. The values
  /// for 1..9 add up to log10(10) = 1.
  /// </summary>
  internal static unsafe int rozklad_benforda(Tester* @this, double* rozklad, int il_cyfr)
  {
    for (@this->indeks = 1; @this->indeks <= il_cyfr; @this->indeks = @this->indeks + 1)
      rozklad[@this->indeks - 1] = log10(1d + 1d / @this->indeks);
    return 1;
  }

  /// <summary>
  /// Reduces each sample to its leading ilosc digits and counts them. Zeros are counted apart from
  /// the other values, and negative values count by their magnitude. rozklad is rebuilt with
  /// 10^ilosc elements, and counts for digits 1..9 go to positions 0..8 with their sum at position
  /// 9. Result: 1 on success, -1 when rozklad cannot be created, -3 when the scratch buffer is
  /// null.
  /// </summary>
  internal static unsafe int licz_pierwsze_cyfry(Tester* @this, int ilosc, Dane* dane, Dane* rozklad)
  {
    int ilosc_kat = (Int32) pow(10d, ilosc);
    Int32 s;
    // The element limit matches allocator_max_size, so the byte count ilosc_kat × 4 still fits in
    // a uint.
    if ((UInt32) ilosc_kat <= 0x3fffffffu)
      s = ilosc_kat * 4;
    else
      s = -1;
    Int32* pomoBufor = (Int32*) @new((uint) s);
    int rezultat;
    if (pomoBufor != null)
    {
      for (@this->indeks = 0; @this->indeks < ilosc_kat; @this->indeks = @this->indeks + 1)
        pomoBufor[@this->indeks] = 0;
      for (int i = 0; i < liczba_elementow(dane); i++)
      {
        int wartosc = odczytaj(dane, i);
        if (0 != wartosc)
        {
          if (wartosc < 0)
            wartosc = -wartosc;
          // Example with ilosc = 1: 347 → 34 → 3, which increments pomoBufor[2].
          while (wartosc >= ilosc_kat)
            wartosc = wartosc / 10;
          pomoBufor[wartosc - 1] = pomoBufor[wartosc - 1] + 1;
        }
        else
          pomoBufor[ilosc_kat - 1] = pomoBufor[ilosc_kat - 1] + 1;
      }
      if (utworz(rozklad, ilosc_kat) != 0)
      {
        int suma = 0;
        for (int iterator = 0; iterator < 9; iterator++)
        {
          wpisz(rozklad, pomoBufor[iterator], iterator);
          suma = suma + odczytaj(rozklad, iterator);
        }
        // Position 9 holds the sum of the nine digit counts, which does not include zero samples.
        wpisz(rozklad, suma, 9L);
        rezultat = 1;
      }
      else
        rezultat = -1;
      delete(pomoBufor);
    }
    else
      rezultat = -3;
    return rezultat;
  }

  /// <summary>
  /// Arithmetic mean of every element, ignoring the container's range. It returns -1 when the
  /// container is empty.
  /// </summary>
  internal static unsafe int oblicz_srednia(Tester* @this, Dane* dane, double* srednia)
  {
    int zakres = liczba_elementow(dane);
    int rezultat;
    if (zakres > 0)
    {
      *(srednia) = 0d;
      for (int i = 0; i < zakres; i++)
        *(srednia) = *(srednia) + odczytaj(dane, i);
      *(srednia) = *(srednia) / zakres;
      rezultat = 1;
    }
    else
      rezultat = -1;
    return rezultat;
  }

  /// <summary>
  /// Population variance: squared deviations from the supplied mean are divided by n, not n − 1.
  /// The output is zeroed even when -1 is returned.
  /// </summary>
  internal static unsafe int oblicz_wariancje(Tester* @this, Dane* dane, double srednia, double* wariancja)
  {
    int zakres = liczba_elementow(dane);
    *(wariancja) = 0d;
    int rezultat;
    if (zakres > 0)
    {
      for (int i = 0; i < zakres; i++)
      {
        double roznica = odczytaj(dane, i) - srednia;
        *(wariancja) = *(wariancja) + roznica * roznica;
      }
      *(wariancja) = *(wariancja) / zakres;
      rezultat = 1;
    }
    else
      rezultat = -1;
    return rezultat;
  }

  /// <summary>
  /// Writes the standard normal density at x, 1/sqrt(2π) · e^(−x²/2), e.g. 0.3989 at x = 0. srednia
  /// is not read, and odchstd only decides between result 1 and -1.
  /// </summary>
  internal static unsafe int poziom_p(Tester* @this, double x, double srednia, double odchstd, double* plevel)
  {
    int rezultat;
    if (odchstd > 0d)
    {
      double wspolczynnik = 1d / sqrt(2d * Math.PI);
      double wykladnik = -(x * x) / 2d;
      *(plevel) = wspolczynnik * Math.Pow(Math.E, wykladnik);
      rezultat = 1;
    }
    else
      rezultat = -1;
    return rezultat;
  }

  /// <summary>
  /// kanaly must point to NumOfChans consecutive Dane objects. Each one is created with data_len /
  /// bytes per sample / channels zeroed samples, e.g. 1000 for 4000 bytes of 16-bit stereo, and its
  /// full range is selected.
  /// </summary>
  internal static unsafe int przygotuj_kanaly(Konwerter* @this, Dane* kanaly, streaminfo* fileinfo)
  {
    for (int kanal = 0; kanal < fileinfo->NumOfChans; kanal++)
    {
      utworz(kanaly + kanal, fileinfo->data_len / fileinfo->bytespersample / fileinfo->NumOfChans);
      ustaw_zakres(kanaly + kanal, 0, (Int32) (fileinfo->data_len / fileinfo->bytespersample / fileinfo->NumOfChans));
      fileinfo->probe_len = fileinfo->data_len / fileinfo->NumOfChans / fileinfo->bytespersample;
    }
    return 1;
  }

  /// <summary>
  /// Sums each run of interwal samples into wynik[start / interwal], and the last run may be
  /// shorter. The accumulator named srednia holds a sum, which is truncated to int on store.
  /// </summary>
  internal static unsafe int sumuj_bloki(Konwerter* @this, Dane* dane, Dane* wynik, int interwal)
  {
    int zakres = liczba_elementow(dane);
    double srednia = 0d;
    int rezultat;
    // wynik must already have more than zakres / interwal elements. Example: 10 samples with
    // interval 3 make runs 0–2, 3–5, 6–8 and 9, so wynik needs at least 4 elements.
    if (interwal > 0 && interwal < zakres && liczba_elementow(wynik) > zakres / interwal)
    {
      @this->poczatek_bloku = 0;
      while (@this->poczatek_bloku < zakres)
      {
        for (@this->iterator = @this->poczatek_bloku; @this->iterator < @this->poczatek_bloku + interwal && @this->iterator < zakres; @this->iterator = @this->iterator + 1)
          srednia = srednia + odczytaj(dane, @this->iterator);
        wpisz(wynik, (Int32) srednia, @this->poczatek_bloku / interwal);
        srednia = 0d;
        @this->poczatek_bloku = @this->poczatek_bloku + interwal;
      }
      rezultat = 1;
    }
    else
      rezultat = -1;
    return rezultat;
  }

  /// <summary>
  /// Rebuilds wynik with zakres / interwal elements and stores each block mean multiplied by 1000
  /// and truncated, which keeps three decimals in an int.
  /// </summary>
  internal static unsafe int usrednij_bloki(Konwerter* @this, Dane* dane, Dane* wynik, int interwal)
  {
    int zakres = liczba_elementow(dane);
    double srednia = 0d;
    int rezultat;
    if (interwal > 0 && interwal < zakres)
    {
      utworz(wynik, zakres / interwal);
      for (@this->poczatek_bloku = 0; @this->poczatek_bloku < zakres; @this->poczatek_bloku = @this->poczatek_bloku + interwal)
      {
        for (@this->iterator = 0; @this->iterator < interwal; @this->iterator = @this->iterator + 1)
        {
          double probka = odczytaj(dane, @this->poczatek_bloku + @this->iterator);
          srednia = srednia + probka;
        }
        // Example: a block of 1, 2, 4 with interval 3 has mean 2.333, and 2333 is stored.
        wpisz(wynik, (Int32) (srednia / interwal * 1000d), @this->poczatek_bloku / interwal);
        srednia = 0d;
      }
      rezultat = 1;
    }
    else
      rezultat = -1;
    return rezultat;
  }

  /// <summary>
  /// Samples are interleaved frame by frame from byte fmt_chunk_len + 28 on. Only 16-bit and 8-bit
  /// samples are decoded, and other widths leave the channels unchanged.
  /// </summary>
  internal static unsafe int rozdziel_kanaly(Konwerter* @this, ref byte[] Buffer, Dane* kanaly, streaminfo* fileinfo)
  {
    if (2 == fileinfo->bytespersample)
    {
      for (long probka = 0L; probka < fileinfo->data_len / (fileinfo->NumOfChans * fileinfo->bytespersample); probka++)
      {
        long poczatek = probka * fileinfo->NumOfChans * fileinfo->bytespersample;
        for (long kanal = 0L; kanal < fileinfo->NumOfChans; kanal++)
        {
          long pozycja = poczatek + kanal * fileinfo->bytespersample;
          // 16-bit samples are signed little-endian, e.g. stereo frame 3 channel 1 with a 16-byte
          // fmt chunk reads bytes 58 and 59.
          short wartosc = (short) (Buffer[(int) (pozycja + 28L + fileinfo->fmt_chunk_len)] | Buffer[(int) (pozycja + 29L + fileinfo->fmt_chunk_len)] << 8);
          wpisz(kanaly + kanal, wartosc, probka);
        }
      }
    }
    if (1 == fileinfo->bytespersample)
    {
      for (long probka = 0L; probka < fileinfo->data_len / (fileinfo->NumOfChans * fileinfo->bytespersample); probka++)
      {
        long poczatek = probka * fileinfo->NumOfChans * fileinfo->bytespersample;
        for (long kanal = 0L; kanal < fileinfo->NumOfChans; kanal++)
        {
          long pozycja = poczatek + kanal * fileinfo->bytespersample;
          // 8-bit samples are stored as their raw unsigned byte, 0..255, with no recentring.
          wpisz(kanaly + kanal, Buffer[(int) (pozycja + 28L + fileinfo->fmt_chunk_len)], probka);
        }
      }
    }
    return 1;
  }

  /// <summary>
  /// Windows Forms needs a single-threaded apartment. Both Application settings must come before
  /// the first window is created.
  /// </summary>
  [STAThread]
  static int Main(string[] args)
  {
    Application.EnableVisualStyles();
    Application.SetCompatibleTextRenderingDefault(false);
    Application.Run(new BenfordSoundTester.Form1());
    return 0;
  }

  static unsafe void vector_resize(std.vector* @this, uint _Newsize)
  {
    vector_resize(@this, _Newsize, 0);
  }

  /// <summary>
  /// Returns a pointer to element _Pos after checking it against the current size, not the
  /// capacity.
  /// </summary>
  static unsafe int* vector_op_Subscript(std.vector* @this, uint _Pos)
  {
    if (_Pos >= vector_size(@this))
      _invalid_parameter_noinfo();
    return @this->_Myfirst + _Pos;
  }

  static unsafe void hoy(std.kv* @this)
  {
    hpd((std.kw*) @this);
  }

  static unsafe uint vector_size(std.vector* @this)
  {
    return (uint) (@this->_Mylast - @this->_Myfirst);
  }

  /// <summary>
  /// Resets the three pointers and then allocates exactly _Capacity ints. A zero capacity returns
  /// false with no storage, and a request above vector_max_size throws through vector_Xlen.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  static unsafe bool vector_Buy(std.vector* @this, uint _Capacity)
  {
    @this->_Myfirst = null;
    @this->_Mylast = null;
    @this->_Myend = null;
    bool rezultat;
    if (_Capacity == 0u)
      rezultat = false;
    else
    {
      if (vector_max_size(@this) < _Capacity)
        vector_Xlen();
      else
      {
        @this->_Myfirst = allocator_allocate(&@this->_Alval, _Capacity);
        @this->_Mylast = @this->_Myfirst;
        @this->_Myend = @this->_Myfirst + _Capacity;
      }
      rezultat = true;
    }
    return rezultat;
  }

  /// <summary>
  /// Frees the storage if any and nulls all three pointers, so the vector can be reused or
  /// destroyed again.
  /// </summary>
  static unsafe void vector_Tidy(std.vector* @this)
  {
    if (@this->_Myfirst != null)
    {
      vector_Destroy(@this, @this->_Myfirst, @this->_Mylast);
      allocator_deallocate(&@this->_Alval, @this->_Myfirst, (uint) (@this->_Myend - @this->_Myfirst));
    }
    @this->_Myfirst = null;
    @this->_Mylast = null;
    @this->_Myend = null;
  }

  static unsafe std.allocator* allocator_ctor(std.allocator* @this)
  {
    return @this;
  }

  [System.Runtime.CompilerServices.SpecialName]
  static unsafe std.allocator* allocator_ctor(std.allocator* @this, std.allocator* p1)
  {
    return @this;
  }

  /// <summary>
  /// Only the element pointer is kept in the iterator, and the container argument is not stored.
  /// </summary>
  static unsafe std._Vector_iterator* vector_begin(std.vector* @this, std._Vector_iterator* _Result)
  {
    _Vector_iterator_ctor(_Result, @this->_Myfirst, (std._Container_base_aux*) @this);
    std._Vector_iterator* rezultat = _Result;
    return rezultat;
  }

  static unsafe std._Vector_iterator* vector_end(std.vector* @this, std._Vector_iterator* _Result)
  {
    _Vector_iterator_ctor(_Result, @this->_Mylast, (std._Container_base_aux*) @this);
    std._Vector_iterator* rezultat = _Result;
    return rezultat;
  }

  static unsafe uint vector_max_size(std.vector* @this)
  {
    return allocator_max_size(&@this->_Alval);
  }

  static unsafe void vector_Destroy(std.vector* @this, int* _First, int* _Last)
  {
    _Destroy_range(_First, _Last, &@this->_Alval);
  }

  static unsafe void allocator_deallocate(std.allocator* @this, int* _Ptr, uint __unnamed001)
  {
    delete(_Ptr);
  }

  static unsafe int* allocator_allocate(std.allocator* @this, uint _Count)
  {
    return _Allocate(_Count, null);
  }

  static unsafe void allocator_deallocate(std.allocator_Aux_cont* @this, std._Aux_cont* _Ptr, uint __unnamed001)
  {
    delete(_Ptr);
  }

  static unsafe uint vector_capacity(std.vector* @this)
  {
    int rezultat;
    if (@this->_Myfirst == null)
      rezultat = 0;
    else
      rezultat = (int) (@this->_Myend - @this->_Myfirst);
    uint p2 = (uint) rezultat;
    return p2;
  }

  static unsafe int* vector_Ufill(std.vector* @this, int* _Ptr, uint _Count, int* _Val)
  {
    _Uninit_fill_n(_Ptr, _Count, _Val, &@this->_Alval);
    return _Ptr + _Count;
  }

  /// <summary>
  /// Growing allocates a fresh block of exactly _Newsize, copies the old elements and fills the
  /// rest with _Val. Example: size 3 to 5 copies 3 elements and fills 2. Shrinking only moves
  /// _Mylast back and keeps the capacity.
  /// </summary>
  static unsafe void vector_resize(std.vector* @this, uint _Newsize, int _Val)
  {
    uint rozmiar = vector_size(@this);
    if (rozmiar < _Newsize)
    {
      std.vector nowy;
      vector_Buy(&nowy, _Newsize);
      for (uint i = 0u; i < rozmiar; i++)
        nowy._Myfirst[i] = @this->_Myfirst[i];
      nowy._Mylast = vector_Ufill(&nowy, nowy._Myfirst + rozmiar, _Newsize - rozmiar, &_Val);
      // The old block is freed before the new vector is copied over this one by value, so no
      // pointer into the old storage stays valid.
      vector_Tidy(@this);
      *@this = nowy;
    }
    else if (_Newsize < rozmiar)
    {
      // The destroy step does nothing for ints, so only the end pointer changes.
      vector_Destroy(@this, @this->_Myfirst + _Newsize, @this->_Mylast);
      @this->_Mylast = @this->_Myfirst + _Newsize;
    }
  }

  static unsafe void vector_dtor(std.vector* @this)
  {
    vector_Tidy(@this);
  }

  static unsafe int* _Allocate(uint _Count, int* __unnamed001)
  {
    // Counts are ints, so the byte size is _Count × 4 from unmanaged memory that delete releases.
    return (int*) @new(_Count * 4u);
  }

  static unsafe void _Uninit_fill_n(int* _First, uint _Count, int* _Val, std.allocator* __unnamed003)
  {
    for (; _Count > 0u; _Count--, _First++)
      *_First = *_Val;
  }

  static unsafe void _Destroy_range(int* _First, int* _Last, std.allocator* __unnamed002)
  {
  }

  /// <summary>
  /// Fixed element limit for the int allocator, so _Count × 4 cannot exceed a uint.
  /// </summary>
  static unsafe uint allocator_max_size(std.allocator* @this)
  {
    return 0x3fffffffu;
  }

  static void vector_Xlen()
  {
    throw new InvalidOperationException("vector<T> too long");
  }

  static unsafe std._Vector_iterator* _Vector_iterator_ctor(std._Vector_iterator* @this, int* _Ptr, std._Container_base_aux* _Pvector)
  {
    @this->_Myptr = _Ptr;
    return @this;
  }

  static unsafe void hpd(std.kw* @this)
  {
  }

  internal static unsafe void* @new(uint _Size)
  {
    return (void*) System.Runtime.InteropServices.Marshal.AllocHGlobal((IntPtr) _Size);
  }

  static unsafe void delete(void* @this)
  {
    System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr) @this);
  }

  static unsafe void free(void* _Memory)
  {
    delete(_Memory);
  }

  /// <summary>
  /// Exponentiation by squaring on |_Y|, with the reciprocal taken for negative exponents.
  /// </summary>
  static double _Pow_int(double _X, int _Y)
  {
    uint wykladnik = (uint) (_Y >= 0 ? _Y : -_Y);
    double rezultat = 1d;
    // Example 10^3: bits of 3 are 11, so r = 10 with x = 100, then r = 1000 with x = 10000, and
    // the loop ends.
    for (; wykladnik > 0u; wykladnik >>= 1, _X *= _X)
    {
      if ((wykladnik & 1u) != 0u)
        rezultat = rezultat * _X;
    }
    return _Y < 0 ? 1d / rezultat : rezultat;
  }

  static unsafe void exception_dtor(std.exception* @this)
  {
  }
}
