/*
 * Declares an interface whose implementers provide a single parameterless, void-returning Dispose
 * method.
 */
using UnityEngine;


namespace miberen
{
	public interface IManager
	{
		void Dispose();
	}
	
}
