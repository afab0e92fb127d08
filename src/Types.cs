// The unmanaged structs that Module1 works on: the WAV file's header, the sample containers, the
// test state and the C++ standard library's vector of int with its helpers.

internal struct streaminfo
{
	internal int file_len;
	internal int fmt_chunk_len;
	internal int NumOfChans;
	internal int SamplesPerSec;
	internal int blockalign;
	internal ushort bitspersample;
	internal int data_len;
	internal int bytespersample;
	internal int probe_len;
}

/// <summary>
/// Samples or counts: the vector first, so that a Dane* is also its std.vector*.
/// </summary>
internal struct Dane
{
	internal std.vector wektor;
	internal long l_probek;
	internal int indeks;
	internal int p;
	internal int k;
	internal int zakres_ok;
}

/// <summary>
/// One Dane per channel, one after the other: reached as Dane* kanaly and kanaly + kanal.
/// </summary>
internal struct Kanaly
{
	internal Dane kanal1;
	internal Dane kanal2;
}

internal struct Plik
{
	internal int isplik;
}

internal struct Tester
{
	internal int indeks;
}

internal struct Konwerter
{
	internal int poczatek_bloku;
	internal int iterator;
}

internal unsafe struct duza_tablica
{
	internal _iobuf* plik;
	internal double* wybrane_dane;
	internal sbyte* nazwa_pliku_tymczasowego;
	internal int l_el;
	internal int wielkosc_bufora;
}

internal unsafe struct duza_tablicachar
{
	internal _iobuf* plik;
	internal sbyte* wybrane_dane;
	internal sbyte* nazwa_pliku_tymczasowego;
	internal int l_el;
	internal int wielkosc_bufora;
}

internal unsafe struct duza_tablicashort
{
	internal _iobuf* plik;
	internal short* wybrane_dane;
	internal sbyte* nazwa_pliku_tymczasowego;
	internal int l_el;
	internal int wielkosc_bufora;
}

/// <summary>
/// The C runtime's FILE, used only through pointers.
/// </summary>
internal struct _iobuf
{
}

internal struct _Collvec
{
	internal uint _Hand;
	internal uint _Page;
}

internal struct type_info
{
}

namespace vc_attributes
{
	internal enum YesNoMaybe
	{
		Yes,
		No,
		Maybe
	}

	internal enum AccessType
	{
		NoAccess,
		Read,
		Write,
		ReadWrite
	}
}

namespace std
{
	/// <summary>
	/// vector of int.
	/// </summary>
	internal unsafe struct vector
	{
		internal int* _Myfirst;
		internal int* _Mylast;
		internal int* _Myend;
		internal allocator _Alval;
	}

	/// <summary>
	/// The allocator of int.
	/// </summary>
	internal struct allocator
	{
	}

	/// <summary>
	/// The iterator of vector of int.
	/// </summary>
	internal unsafe struct _Vector_iterator
	{
		internal int* _Myptr;
	}

	internal struct allocator_Aux_cont
	{
	}

	internal struct kv
	{
	}

	internal struct kw
	{
	}

	internal unsafe struct _Aux_cont
	{
		internal _Container_base_aux* _Myptr;
	}

	internal unsafe struct _Container_base_aux
	{
		internal _Aux_cont* _Myownedaux;
	}

	internal unsafe struct _Iterator_base_aux
	{
		internal _Aux_cont* _Mycont;
	}

	internal struct exception
	{
	}

	namespace tr1
	{
		internal struct bad_weak_ptr
		{
		}

		internal struct _Ref_count_base
		{
		}
	}
}
