/*
 * Converts an operator enum value into the IEC 61131-3 text the generator writes, and adds a
 * safe-operation suffix to some operators.
 */
using Syritia.Compiler.Model.Statements;

namespace Syritia.Internal.Compiler
{
	internal static class Extensions
	{
		public static string TranslateToIecString(this OperatorType operatorType, bool isSafeOperation)
		{
			// Any operator without a case below keeps its enum member name as its text.
			string symbol = operatorType.ToString();
			switch (operatorType)
			{
				case OperatorType.And:
					symbol = "AND";
					// Only the keyword operators AND, OR, XOR, NOT and MOD take the suffix, so And
					// with isSafeOperation true gives AND_S, while Plus gives + either way.
					if (isSafeOperation)
						symbol += "_S";
					break;
				case OperatorType.Or:
					symbol = "OR";
					if (isSafeOperation)
						symbol += "_S";
					break;
				case OperatorType.Xor:
					symbol = "XOR";
					if (isSafeOperation)
						symbol += "_S";
					break;
				case OperatorType.Not:
					symbol = "NOT";
					if (isSafeOperation)
						symbol += "_S";
					break;
				case OperatorType.Equal:
					symbol = "=";
					break;
				case OperatorType.NotEqual:
					symbol = "<>";
					break;
				case OperatorType.LowerThan:
					symbol = "<";
					break;
				case OperatorType.LowerEqual:
					symbol = "<=";
					break;
				case OperatorType.GreaterThan:
					symbol = ">";
					break;
				case OperatorType.GreaterEqual:
					symbol = ">=";
					break;
				case OperatorType.Plus:
					symbol = "+";
					break;
				case OperatorType.Minus:
					symbol = "-";
					break;
				case OperatorType.Multiplicate:
					symbol = "*";
					break;
				case OperatorType.Divide:
					symbol = "/";
					break;
				case OperatorType.Modulo:
					symbol = "MOD";
					if (isSafeOperation)
						symbol += "_S";
					break;
				case OperatorType.Exponentiate:
					// Exponentiation is written as two asterisks, which keeps it distinct from *
					// for multiplication.
					symbol = "**";
					break;
			}
			return symbol;
		}
	}
}
