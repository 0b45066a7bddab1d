/*
 * Declares a parameterless void delegate type for simple event callbacks.
 */
namespace CustomCode {
	public delegate void EmptyEventHandler();
}
