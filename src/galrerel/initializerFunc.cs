/*
 * Declares a delegate type for callbacks that take no arguments and return nothing.
 */
namespace galrerel
{
	public delegate void initializerFunc() ;

}
