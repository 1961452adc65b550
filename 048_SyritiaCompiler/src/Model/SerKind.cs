/*
 * Kinds used across the compiler model for data types, methods, POUs, statements, tasks and
 * variables. Most of these enums reserve zero for None, so a field that is never assigned reads as
 * unset.
 */
namespace Syritia.Compiler.Model {
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Numbering starts at Array = 0, one below IecTypeKind, so casting a value between the two
    /// enums lands on a different member: for example, Structure (1) becomes IecTypeKind.Array.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Use the property IecTypeKind instead.")]
    public enum DataTypeKind
    {
        Array = 0,
        Structure = 1,
        Enumeration = 2,
        UserString = 3,
    }

    public enum IecTypeKind
    {
        None = 0,
        Array = 1,
        Structure = 2,
        Enumeration = 3,
        UserString = 4,
        Elementary = 5,
        Generic = 6,
        Function = 7,
        FunctionBlock = 8,
        Program = 9,
        Interface = 10,
    }

    public enum MethodType
    {
        None = 0,
        User = 1,
        Initialization = 2,
        Execution = 3,
    }

    public enum PouKind
    {
        None = 0,
        Function = 1,
        FunctionBlock = 2,
        Program = 3,
    }

    public enum StatementKind
    {
        /// <summary>
        /// There is no None member here, so zero, and therefore a default StatementKind, is
        /// NetworkGraph.
        /// </summary>
        NetworkGraph = 0,
        AssignStatement = 1,
        FunctionBlockCallStatement = 2,
        IfStatement = 3,
        ForStatement = 4,
        CaseStatement = 5,
        WhileStatement = 6,
        RepeatStatement = 7,
        ExitStatement = 8,
        ReturnStatement = 9,
        [EditorBrowsable(EditorBrowsableState.Never)]
        PragmaStatement = 10,
        EmptyStatement = 11,
        ExpressionStatement = 12,
        LabelStatement = 13,
        GotoStatement = 14,
        [EditorBrowsable(EditorBrowsableState.Never)]
        StateMachineStatement = 15,
        ContinueStatement = 16,
    }

    public enum TaskType
    {
        None = 0,
        Default = 1,
        Cyclic = 2,
        Event = 3,
    }

    public enum VariableKind
    {
        None = 0,
        Local = 1,
        Input = 2,
        Output = 3,
        InOut = 4,
        Global = 5,
        External = 6,
        [EditorBrowsable(EditorBrowsableState.Never)]
        Temp = 7,
        Config = 8,
    }
}
