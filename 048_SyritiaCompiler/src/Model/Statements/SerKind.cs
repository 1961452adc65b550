/*
 * Kinds that tag statement-model nodes: case list entries, expressions, multiple values,
 * operators, parameters and variable references. None of these enums has a None member, so zero is
 * always the first listed kind.
 */
namespace Syritia.Compiler.Model.Statements {
    using System;

    public enum CaseListElementKind
    {
        ConstantValue = 0,
        Range = 1,
    }

    public enum ExpressionKind
    {
        ConstantValue = 0,
        FunctionCall = 1,
        Binary = 2,
        Variable = 3,
        Unary = 4,
        MethodCall = 5,
        MultipleValue = 6,
    }

    public enum MultipleValueKind
    {
        Array = 0,
        Structured = 1,
    }

    /// <summary>
    /// Arithmetic operators run from 0 to 5, comparisons from 6 to 11, and logical operators,
    /// including Not, from 12 to 15.
    /// </summary>
    public enum OperatorType
    {
        Plus = 0,
        Minus = 1,
        Multiplicate = 2,
        Divide = 3,
        Modulo = 4,
        Exponentiate = 5,
        LowerThan = 6,
        GreaterThan = 7,
        LowerEqual = 8,
        GreaterEqual = 9,
        Equal = 10,
        NotEqual = 11,
        Not = 12,
        And = 13,
        Or = 14,
        Xor = 15,
    }

    public enum ParameterKind
    {
        Expression = 0,
        Input = 1,
        Output = 2,
    }

    public enum VariableReferenceKind
    {
        Simple = 0,
        Array = 1,
        Structured = 2,
        /// <summary>
        /// ThisReference and BaseReference are valid values but are hidden from editor completion.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        ThisReference = 3,
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        BaseReference = 4,
    }
}
