using System;

namespace Zalbemex.SqlProfiler.Common
{
	/// <summary>
	/// Database object types.
	/// </summary>
	[Flags]
	public enum DbObjectTypes
	{
		// Summary:
		//     An unknown database object type.
		Unknown = 0,
		//
		// Summary:
		//     A stored procedure.
		StoredProcedure = 0x00000001,
		//
		// Summary:
		//     An extended stored procedure.
		ExtendedStoredProcedure = 0x00000002,
		//
		// Summary:
		//     A CLR stored procedure.
		CLRProcedure = 0x00000010,
		//
		// Summary:
		//     A user-defined function.
		UserDefinedFunction = 0x00000004,
		//
		// Summary:
		//     A trigger.
		Trigger = 0x00000008,
		//
		// Summary:
		//     A table.
		Table = 0x00000020,
		//
		// Summary:
		//     All types except tables.
		All = StoredProcedure | ExtendedStoredProcedure | UserDefinedFunction | Trigger | CLRProcedure,
	}
}
