/*
 * Bit flags for opening an SQLite connection, where access, mutex, cache and protection options
 * are combined with OR into one int.
 */
using System;

namespace SQLite4Unity3d
{
	[Flags]
	public enum SQLiteOpenFlags : int
	{
		// Based on: https://www.sqlite.org/capi3ref.html#sqlite3_open and https://www.sqlite.org/rescode.html

		ReadOnly = 0x00000001,
		ReadWrite = 0x00000002,
		Create = 0x00000004,
		NoMutex = 0x00008000,
		FullMutex = 0x00010000,
		SharedCache = 0x00020000,
		PrivateCache = 0x00040000,
		ProtectionComplete = 0x00100000,
		ProtectionCompleteUnlessOpen = 0x00200000,
		/// <summary>
		/// Equals ProtectionComplete OR ProtectionCompleteUnlessOpen, since 0x00100000 | 0x00200000
		/// is 0x00300000.
		/// </summary>
		ProtectionCompleteUntilFirstUserAuthentication = 0x00300000,
		ProtectionNone = 0x00400000
	}
}
