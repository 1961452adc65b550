/*
 * Exposes an instance path prefix and an online flag, each with its own change event, plus an
 * assembly name and service lookup through IServiceProvider.
 */
using System;

namespace Syritia.Online
{
	public interface IOnlineContext : IServiceProvider
	{
    string InstancePathPrefix 
		{
	    get;
		}

		event EventHandler InstancePathPrefixChanged;

		bool IsOnline 
		{
	    get;
		}

		event EventHandler IsOnlineChanged;

    string AssemblyName
    {
      get;
    }
	}
}
