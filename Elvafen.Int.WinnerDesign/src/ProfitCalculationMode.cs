/*
 * Enumeration of three calculation modes, Markup, Profit and SalesCoefficent, numbered 0 to 2.
 */
namespace Elvafen.Int.WinnerDesign;

public enum ProfitCalculationMode
{
    Markup,
    Profit,
    SalesCoefficent
}
