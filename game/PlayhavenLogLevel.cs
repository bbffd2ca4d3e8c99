/// <summary>
/// Log verbosity levels, numbered from SUPPRESS at 0 to ASSERT at 6.
/// </summary>
public enum PlayhavenLogLevel
{
	SUPPRESS,
	VERBOSE,
	DEBUG,
	INFO,
	WARN,
	ERROR,
	ASSERT
}
