/*
 * Guard-clause extension methods that throw an exception of a chosen type when a predicate over
 * the value holds.
 */
namespace VALBETRA.Core.Common.Services
{
	using System;
	using System.Runtime.CompilerServices;

	public static class ConditionService
	{
		public static void Requires<TException, TArgument>(this TArgument value, Predicate<TArgument> predicate, string conditionDescription = null)
			where TException : Exception
			where TArgument : class
		{
			if (predicate(value))
			{
				// With a description, TException is built through a constructor that takes one
				// string; for ArgumentNullException that string is the parameter name. Without a
				// description, the parameterless constructor is used.
				throw !string.IsNullOrEmpty(conditionDescription) ?
					(Exception)Activator.CreateInstance(typeof(TException), conditionDescription) :
					(Exception)Activator.CreateInstance<TException>();
			}
		}

		public static void CheckIfNotNull(this object value, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
		{
			value.Requires<ArgumentNullException, object>(x => x == null, $"Parametr is wrong in method {memberName} at the file {sourceFilePath} at the line {sourceLineNumber}");
		}

		public static void CheckIfNotNull(this string value, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
		{
			// Unlike the object overload, which rejects only null, this one also rejects empty
			// strings. The compiler fills in the caller name, file and line.
			value.Requires<ArgumentNullException, string>(string.IsNullOrEmpty, $"Parametr is not setted or empty in method {memberName} at the file {sourceFilePath} at the line {sourceLineNumber}");
		}
	}
}
