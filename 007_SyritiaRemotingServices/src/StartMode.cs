/*
 * Three start modes as short values: ColdStart 1, then WarmStart 2 and HotStart 3 implicitly.
 */
namespace Syritia.Remoting.Services
{
	public enum StartMode : short
	{
		ColdStart = 1,
		WarmStart,
		HotStart
	}
}
