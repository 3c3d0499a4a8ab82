/// <summary>
/// Holds four unsigned 32-bit values as public mutable fields, with no behavior.
/// </summary>
internal struct ABCDStruct {
	public uint A;
	public uint B;
	public uint C;
	public uint D;
}
