/*
 * Exception with a fixed message and no inner exception.
 */
using System;

internal sealed class ConfigurationException : Exception
{
	public ConfigurationException()
		: base("Invalid configuration.")
	{
	}
}
