/*
 * Four colour levels, declared in order from Red to Green.
 */
namespace Ixdalin.Link.Utilities.Extensions.IntegerExtensions;

public enum ColorByValue
{
    Red,
    Orange,
    Yellow,
    Green
}
