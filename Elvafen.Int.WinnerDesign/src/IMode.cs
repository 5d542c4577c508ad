/*
 * Enumeration with two values, Single and Multiple, numbered 0 and 1.
 */
namespace Elvafen.Int.WinnerDesign;

public enum IMode
{
    Single,
    Multiple
}
