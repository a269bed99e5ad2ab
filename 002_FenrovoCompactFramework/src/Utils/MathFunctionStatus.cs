/*
 * Result of evaluating a math function. OK is 0, so a default value reads as OK.
 */
namespace Fenrovo.CompactFramework.Utils {
    public enum MathFunctionStatus {
        OK,
        UndefinedFunction,
        WrongParameterCount
    }
}
