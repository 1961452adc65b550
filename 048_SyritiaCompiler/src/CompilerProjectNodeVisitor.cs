using System;
using System.ComponentModel;
using Syritia.Compiler.Model;
using Syritia.Compiler.Model.NetworkGraph;
using Syritia.Compiler.Model.Pragma;
using Syritia.Compiler.Model.Statements;
using Syritia.Compiler.Model.StateMachine;
namespace Syritia.Compiler
{
    /// <summary>
    /// Represents the base class for node visitors.
    /// </summary>
    public class CompilerProjectNodeVisitor : MarshalByRefObject
    {
        #region public methods

        /// <summary>
        /// Enables the accessor to sponsor the lease for the <see cref="T:System.MarshalByRefObject"/> instance.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Object"/> of type <see cref="T:System.Runtime.Remoting.Lifetime.ILease"/> used to control the lifetime policy.
        /// </returns>
        /// 
        ///                     <filterpriority>2</filterpriority>
        public override object InitializeLifetimeService()
        {
            // Returning null gives an infinite remoting lease, so a remote visitor is never
            // collected on lease expiry and lives until its application domain unloads.
            return null;
        }

        /// <summary>
        /// Indicates whether visiting child nodes should be canceled.
        /// </summary>
        public bool IsCanceled { get; set; }

        #endregion // public methods

        #region visitor members

        /// <summary>
        /// Visits the specified <seealso cref="CompilerProject"/>.
        /// </summary>
        /// <param name="compilerProject">The <seealso cref="CompilerProject"/> to visit.</param>
        public virtual void VisitCompilerProject(CompilerProject compilerProject)
        {
           // Every specific Visit method here forwards to VisitCompilerProjectNode, so overriding
           // that one method sees every node kind. An override that skips the base call bypasses
           // the generic hook for that kind.
           this.VisitCompilerProjectNode(compilerProject);
        }

        #region dataTypeLibrary visit members

        /// <summary>
        /// Visits the specified <see cref="DataTypeWorksheet"/>.
        /// </summary>
        /// <param name="worksheet">The <see cref="DataTypeWorksheet"/> to visit.</param>
        public virtual void VisitDataTypeWorksheet(DataTypeWorksheet worksheet)
        {
           // No visit method here walks child nodes. The traversal lives in the nodes or their
           // callers, and this class only receives the calls.
           this.VisitCompilerProjectNode(worksheet);
        }

        /// <summary>
        /// Visits the specified <see cref="ArrayDataType"/>.
        /// </summary>
        /// <param name="array">The <see cref="ArrayDataType"/> to visit.</param>
        public virtual void VisitArrayDataType(ArrayDataType array)
        {
           // Array, structure, enumeration and user string types all reach the same generic hook
           // unless a subclass overrides their method.
           this.VisitCompilerProjectNode(array);
        }

        /// <summary>
        /// Visits the specified <see cref="StructureDataType"/>.
        /// </summary>
        /// <param name="structureDataType">The <see cref="StructureDataType"/> to visit.</param>
        public virtual void VisitStructureDataType(StructureDataType structureDataType)
        {
           this.VisitCompilerProjectNode(structureDataType);
        }

        /// <summary>
        /// Visits the specified <see cref="EnumerationDataType"/>.
        /// </summary>
        /// <param name="enumeration">The <see cref="EnumerationDataType"/> to visit.</param>
        public virtual void VisitEnumerationDataType(EnumerationDataType enumeration)
        {
           this.VisitCompilerProjectNode(enumeration);
        }

        /// <summary>
        /// Visits the specified <see cref="UserStringDataType"/>.
        /// </summary>
        /// <param name="userString">The <see cref="UserStringDataType"/> to visit.</param>
        public virtual void VisitUserStringDataType(UserStringDataType userString)
        {
           this.VisitCompilerProjectNode(userString);
        }

        /// <summary>
        /// Visits the specified <see cref="InterfaceType"/>.
        /// </summary>
        /// <param name="interfaceType">The <see cref="InterfaceType"/> to visit.</param>
        public virtual void VisitInterfaceType(InterfaceType interfaceType)
        {
           // Interface types share the fallback too, so a visitor that only handles data types
           // must filter by node type in the generic hook.
           this.VisitCompilerProjectNode(interfaceType);
        }

        /// <summary>
        /// Visits the specified <seealso cref="ProgramOrganizationUnit"/>.
        /// </summary>
        /// <param name="pou">The <seealso cref="ProgramOrganizationUnit"/> to visit.</param>
        public virtual void VisitProgramOrganizationUnit(ProgramOrganizationUnit pou)
        {
           // A program organization unit forwards to the generic hook as a single node. Its
           // worksheets are reported by separate calls, if the traversal makes them.
           this.VisitCompilerProjectNode(pou);
        }

        /// <summary>
        /// Visits the specified <seealso cref="ElementaryDataType"/>.
        /// </summary>
        /// <param name="elementaryDataType">The <seealso cref="ElementaryDataType"/> to visit.</param>
        public virtual void VisitElementaryDataType(ElementaryDataType elementaryDataType)
        {
           this.VisitCompilerProjectNode(elementaryDataType);
        }

        /// <summary>
        /// Visits the specified <seealso cref="GenericDataType"/>.
        /// </summary>
        /// <param name="genericDataType">The <seealso cref="GenericDataType"/> to visit.</param>
        public virtual void VisitGenericDataType(GenericDataType genericDataType)
        {
           this.VisitCompilerProjectNode(genericDataType);
        }

        #endregion // dataTypeLibrary visit members

        #region variable worksheet visit members

        /// <summary>
        /// Visits the specified <see cref="VariableWorksheet"/>.
        /// </summary>
        /// <param name="worksheet">The <see cref="VariableWorksheet"/> to visit.</param>
        public virtual void VisitVariableWorksheet(VariableWorksheet worksheet)
        {
           // Variable worksheets, variables and methods all forward to the generic hook.
           this.VisitCompilerProjectNode(worksheet);
        }

        /// <summary>
        /// Visits the specified <see cref="Variable"/>.
        /// </summary>
        /// <param name="variable">The <see cref="Variable"/> to visit.</param>
        public virtual void VisitVariable(Variable variable)
        {
           this.VisitCompilerProjectNode(variable);
        }
        
        /// <summary>
        /// Visits the specified <see cref="Method"/>.
        /// </summary>
        /// <param name="method">The <see cref="Method"/> to visit.</param>
        public virtual void VisitMethod(Method method)
        {
           this.VisitCompilerProjectNode(method);
        }
        #endregion // variable worksheet visit members

        #region code worksheet visit members

        /// <summary>
        /// Visits the specified <see cref="CodeWorksheet"/>.
        /// </summary>
        /// <param name="worksheet">The <see cref="CodeWorksheet"/> to visit.</param>
        public virtual void VisitCodeWorksheet(CodeWorksheet worksheet)
        {
           // Code worksheets forward like every other node. Networks, statements and state machine
           // parts arrive through their own methods.
           this.VisitCompilerProjectNode(worksheet);
        }


        #region network visit members

        /// <summary>
        /// Visits the specified <see cref="Network"/>.
        /// </summary>
        /// <param name="network">The <see cref="Network"/> to visit.</param>
        public virtual void VisitNetwork(Network network)
        {
           // Network, vertex, edge and every link kind forward to the generic hook, so a visitor
           // interested only in links can override just the link methods it needs.
           this.VisitCompilerProjectNode(network);
        }

        /// <summary>
        /// Visits the specified <see cref="Vertex"/>.
        /// </summary>
        /// <param name="vertex">The <see cref="Vertex"/> to visit.</param>
        public virtual void VisitVertex(Vertex vertex)
        {
           this.VisitCompilerProjectNode(vertex);
        }

        /// <summary>
        /// Visits the specified <see cref="Edge"/>.
        /// </summary>
        /// <param name="edge">The <see cref="Edge"/> to visit.</param>
        public virtual void VisitEdge(Edge edge)
        {
           this.VisitCompilerProjectNode(edge);
        }

        /// <summary>
        /// Visits the specified <see cref="JumpLink"/>.
        /// </summary>
        /// <param name="link">The <see cref="JumpLink"/> to visit.</param>
        public virtual void VisitJumpLink(JumpLink link)
        {
           // Each link kind has its own method, so a new link kind needs a new method here to be
           // distinguishable from the generic hook.
           this.VisitCompilerProjectNode(link);
        }

        /// <summary>
        /// Visits the specified <see cref="ReturnLink"/>.
        /// </summary>
        /// <param name="link">The <see cref="ReturnLink"/> to visit.</param>
        public virtual void VisitReturnLink(ReturnLink link)
        {
           this.VisitCompilerProjectNode(link);
        }

        /// <summary>
        /// Visits the specified <see cref="ConstantLink"/>.
        /// </summary>
        /// <param name="link">The <see cref="ConstantLink"/> to visit.</param>
        public virtual void VisitConstantLink(ConstantLink link)
        {
           this.VisitCompilerProjectNode(link);
        }

        /// <summary>
        /// Visits the specified <see cref="EnumerationValueLink"/>.
        /// </summary>
        /// <param name="link">The <see cref="EnumerationValueLink"/> to visit.</param>
        public virtual void VisitEnumerationValueLink(EnumerationValueLink link)
        {
           this.VisitCompilerProjectNode(link);
        }

        /// <summary>
        /// Visits the specified <see cref="SimpleVariableLink"/>.
        /// </summary>
        /// <param name="link">The <see cref="SimpleVariableLink"/> to visit.</param>
        public virtual void VisitSimpleVariableLink(SimpleVariableLink link)
        {
           this.VisitCompilerProjectNode(link);
        }

        /// <summary>
        /// Visits the specified <see cref="StructuredVariableLink"/>.
        /// </summary>
        /// <param name="link">The <see cref="StructuredVariableLink"/> to visit.</param>
        public virtual void VisitStructuredVariableLink(StructuredVariableLink link)
        {
           this.VisitCompilerProjectNode(link);
        }

        /// <summary>
        /// Visits the specified <see cref="ArrayVariableLink"/>.
        /// </summary>
        /// <param name="link">The <see cref="ArrayVariableLink"/> to visit.</param>
        public virtual void VisitArrayVariableLink(ArrayVariableLink link)
        {
           this.VisitCompilerProjectNode(link);
        }

        /// <summary>
        /// Visits the specified <see cref="DirectConnectionLink"/>.
        /// </summary>
        /// <param name="link">The <see cref="DirectConnectionLink"/> to visit.</param>
        public virtual void VisitDirectConnectionLink(DirectConnectionLink link)
        {
           this.VisitCompilerProjectNode(link);
        }
        #endregion // network visit members


        #endregion // code worksheet visit members

        #region configuration visit members

        /// <summary>
        /// Visits the specified <seealso cref="Configuration"/>.
        /// </summary>
        /// <param name="configuration">The <seealso cref="Configuration"/> to visit.</param>
        public virtual void VisitConfiguration(Configuration configuration)
        {
           // Configuration, resource, task, program instance and IO group forward to the generic
           // hook like the other nodes.
           this.VisitCompilerProjectNode(configuration);
        }

        /// <summary>
        /// Visits the specified <seealso cref="Resource"/>.
        /// </summary>
        /// <param name="resource">The <seealso cref="Resource"/> to visit.</param>
        public virtual void VisitResource(Resource resource)
        {
           this.VisitCompilerProjectNode(resource);
        }

        /// <summary>
        /// Visits the specified <seealso cref="Task"/>.
        /// </summary>
        /// <param name="task">The <seealso cref="Task"/> to visit.</param>
        public virtual void VisitTask(Task task)
        {
           this.VisitCompilerProjectNode(task);
        }

        /// <summary>
        /// Visits the specified <seealso cref="ProgramInstance"/>.
        /// </summary>
        /// <param name="programInstance">The <seealso cref="ProgramInstance"/> to visit.</param>
        public virtual void VisitProgramInstance(ProgramInstance programInstance)
        {
           this.VisitCompilerProjectNode(programInstance);
        }

        /// <summary>
        /// Visits the specified <seealso cref="IOGroup"/>.
        /// </summary>
        /// <param name="ioGroup">The <seealso cref="IOGroup"/> to visit.</param>
        public virtual void VisitIOGroup(IOGroup ioGroup)
        {
           this.VisitCompilerProjectNode(ioGroup);
        }
        #endregion // configuration visit members

        #region generic visit members

        /// <summary>
        /// Visits the specified <see cref="CompilerProjectNode"/>.
        /// </summary>
        /// <param name="compilerProjectNode">The <see cref="CompilerProjectNode"/> to visit.</param>
        public virtual void VisitCompilerProjectNode(CompilerProjectNode compilerProjectNode)
        {
        }

        #endregion // generic visit members

        #region statements visit members

        /// <summary>
        /// Visits the specified <see cref="AssignStatement"/>.
        /// </summary>
        /// <param name="assignStatement">The <see cref="AssignStatement"/> to visit.</param>
        public virtual void VisitAssignStatement(AssignStatement assignStatement)
        {
           // Statements forward to the generic hook like declarations, so one generic override
           // sees both.
           this.VisitCompilerProjectNode(assignStatement);
        }

        #region expression visit members

        /// <summary>
        /// Visits the specified <see cref="ConstantValue"/>.
        /// </summary>
        /// <param name="constant">The <see cref="ConstantValue"/> to visit.</param>
        public virtual void VisitConstantValue(ConstantValue constant)
        {
           // Expressions and variable references forward to the generic hook. Nested operands are
           // not visited by these methods.
           this.VisitCompilerProjectNode(constant);
        }

        /// <summary>
        /// Visits the specified <see cref="ConstantValueExpression"/>.
        /// </summary>
        /// <param name="expression">The <see cref="ConstantValueExpression"/> to visit.</param>
        public virtual void VisitConstantValueExpression(ConstantValueExpression expression)
        {
            this.VisitCompilerProjectNode(expression);
        }

        /// <summary>
        /// Visits the specified <see cref="FunctionCallExpression"/>.
        /// </summary>
        /// <param name="expression">The <see cref="FunctionCallExpression"/> to visit.</param>
        public virtual void VisitFunctionCallExpression(FunctionCallExpression expression)
        {
            this.VisitCompilerProjectNode(expression);
        }

        /// <summary>
        /// Visits the specified <see cref="VariableExpression"/>.
        /// </summary>
        /// <param name="expression">The <see cref="VariableExpression"/> to visit.</param>
        public virtual void VisitVariableExpression(VariableExpression expression)
        {
            this.VisitCompilerProjectNode(expression);
        }

        /// <summary>
        /// Visits the specified <see cref="BinaryExpression"/>.
        /// </summary>
        /// <param name="expression">The <see cref="BinaryExpression"/> to visit.</param>
        public virtual void VisitBinaryExpression(BinaryExpression expression)
        {
            this.VisitCompilerProjectNode(expression);
        }

        /// <summary>
        /// Visits the specified <see cref="SimpleVariableReference"/>.
        /// </summary>
        /// <param name="variable">The <see cref="SimpleVariableReference"/> to visit.</param>
        public virtual void VisitSimpleVariableReference(SimpleVariableReference variable)
        {
            this.VisitCompilerProjectNode(variable);
        }

        /// <summary>
        /// Visits the specified <see cref="StructuredVariableReference"/>.
        /// </summary>
        /// <param name="variable">The <see cref="StructuredVariableReference"/> to visit.</param>
        public virtual void VisitStructuredVariableReference(StructuredVariableReference variable)
        {
            this.VisitCompilerProjectNode(variable);
        }

        /// <summary>
        /// Visits the specified <see cref="ArrayVariableReference"/>.
        /// </summary>
        /// <param name="variable">The <see cref="ArrayVariableReference"/> to visit.</param>
        public virtual void VisitArrayVariableReference(ArrayVariableReference variable)
        {
            this.VisitCompilerProjectNode(variable);
        }

        /// <summary>
        /// Visits the specified <see cref="UnaryExpression"/>.
        /// </summary>
        /// <param name="expression">The <see cref="UnaryExpression"/> to visit.</param>
        public virtual void VisitUnaryExpression(UnaryExpression expression)
        {
            this.VisitCompilerProjectNode(expression);
        }
        /// <summary>
        /// Visits the specified <see cref="MethodCallExpression"/>.
        /// </summary>
        /// <param name="expression">The <see cref="MethodCallExpression"/> to visit.</param>
        public virtual void VisitMethodCallExpression(MethodCallExpression expression)
        {
            this.VisitCompilerProjectNode(expression);
        }

        #endregion // expression visit members

        /// <summary>
        /// Visits the specified <see cref="FunctionBlockCallStatement"/>.
        /// </summary>
        /// <param name="functionBlockCall">The <see cref="FunctionBlockCallStatement"/> to visit.</param>
        public virtual void VisitFunctionBlockCallStatement(FunctionBlockCallStatement functionBlockCall)
        {
           // Function block calls and their parameters are reported separately. Input, output and
           // expression parameters each have their own method.
           this.VisitCompilerProjectNode(functionBlockCall);
        }

        /// <summary>
        /// Visits the specified <see cref="ExpressionParameter"/>.
        /// </summary>
        /// <param name="parameter">The <see cref="ExpressionParameter"/> to visit.</param>
        public virtual void VisitExpressionParameter(ExpressionParameter parameter)
        {
           this.VisitCompilerProjectNode(parameter);
        }

        /// <summary>
        /// Visits the specified <see cref="InputParameter"/>.
        /// </summary>
        /// <param name="parameter">The <see cref="InputParameter"/> to visit.</param>
        public virtual void VisitInputParameter(InputParameter parameter)
        {
           this.VisitCompilerProjectNode(parameter);
        }

        /// <summary>
        /// Visits the specified <see cref="OutputParameter"/>.
        /// </summary>
        /// <param name="parameter">The <see cref="OutputParameter"/> to visit.</param>
        public virtual void VisitOutputParameter(OutputParameter parameter)
        {
           this.VisitCompilerProjectNode(parameter);
        }

        /// <summary>
        /// Visits the specified <see cref="IfStatement"/>.
        /// </summary>
        /// <param name="ifStatement">The <see cref="IfStatement"/> to visit.</param>
        public virtual void VisitIfStatement(IfStatement ifStatement)
        {
           // Control flow statements forward unchanged. Their branches and bodies are reported
           // only through separate calls.
           this.VisitCompilerProjectNode(ifStatement);
        }

        /// <summary>
        /// Visits the specified <see cref="ForStatement"/>.
        /// </summary>
        /// <param name="forStatement">The <see cref="ForStatement"/> to visit.</param>
        public virtual void VisitForStatement(ForStatement forStatement)
        {
           this.VisitCompilerProjectNode(forStatement);
        }

        /// <summary>
        /// Visits the specified <see cref="WhileStatement"/>.
        /// </summary>
        /// <param name="whileStatement">The <see cref="WhileStatement"/> to visit.</param>
        public virtual void VisitWhileStatement(WhileStatement whileStatement)
        {
           this.VisitCompilerProjectNode(whileStatement);
        }

        /// <summary>
        /// Visits the specified <see cref="RepeatStatement"/>.
        /// </summary>
        /// <param name="repeatStatement">The <see cref="RepeatStatement"/> to visit.</param>
        public virtual void VisitRepeatStatement(RepeatStatement repeatStatement)
        {
           this.VisitCompilerProjectNode(repeatStatement);
        }

        /// <summary>
        /// Visits the specified <see cref="ExitStatement"/>.
        /// </summary>
        /// <param name="exitStatement">The <see cref="ExitStatement"/> to visit.</param>
        public virtual void VisitExitStatement(ExitStatement exitStatement)
        {
           this.VisitCompilerProjectNode(exitStatement);
        }

        /// <summary>
        /// Visits the specified <see cref="ContinueStatement"/>.
        /// </summary>
        /// <param name="continueStatement">The <see cref="ContinueStatement"/> to visit.</param>
        public virtual void VisitContinueStatement(ContinueStatement continueStatement)
        {
            this.VisitCompilerProjectNode(continueStatement);
        }

        /// <summary>
        /// Visits the specified <see cref="ReturnStatement"/>.
        /// </summary>
        /// <param name="returnStatement">The <see cref="ReturnStatement"/> to visit.</param>
        public virtual void VisitReturnStatement(ReturnStatement returnStatement)
        {
           this.VisitCompilerProjectNode(returnStatement);
        }

        #region case statement visit members

        /// <summary>
        /// Visits the specified <see cref="ConstantValueCaseListElement"/>.
        /// </summary>
        /// <param name="constantValueCaseListElement">The <see cref="ConstantValueCaseListElement"/> to visit.</param>
        public virtual void VisitConstantValueCaseListElement(ConstantValueCaseListElement constantValueCaseListElement)
        {
            // Case list elements, case elements and the case statement each forward on their own,
            // so a case visitor may see several calls for one statement.
            this.VisitCompilerProjectNode(constantValueCaseListElement);
        }

        /// <summary>
        /// Visits the specified <see cref="RangeCaseListElement"/>.
        /// </summary>
        /// <param name="rangeCaseListElement">The <see cref="RangeCaseListElement"/> to visit.</param>
        public virtual void VisitRangeCaseListElement(RangeCaseListElement rangeCaseListElement)
        {
            this.VisitCompilerProjectNode(rangeCaseListElement);
        }

        /// <summary>
        /// Visits the specified <see cref="CaseElement"/>.
        /// </summary>
        /// <param name="caseElement">The <see cref="CaseElement"/> to visit.</param>
        public virtual void VisitCaseElement(CaseElement caseElement)
        {
            this.VisitCompilerProjectNode(caseElement);
        }

        /// <summary>
        /// Visits the specified <see cref="CaseStatement"/>.
        /// </summary>
        /// <param name="caseStatement">The <see cref="CaseStatement"/> to visit.</param>
        public virtual void VisitCaseStatement(CaseStatement caseStatement)
        {
            this.VisitCompilerProjectNode(caseStatement);
        }

        /// <summary>
        /// Visits the specified <see cref="ElsifStatement"/>.
        /// </summary>
        /// <param name="elsifStatement">The <see cref="ElsifStatement"/> to visit.</param>
        public virtual void VisitElsifStatement(ElsifStatement elsifStatement)
        {
            this.VisitCompilerProjectNode(elsifStatement);
        }

        /// <summary>
        /// Visits the specified <see cref="PragmaStatement"/>.
        /// </summary>
        /// <param name="pragmaStatement">The <see cref="PragmaStatement"/> to visit.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void VisitPragmaStatement(PragmaStatement pragmaStatement)
        {
            this.VisitCompilerProjectNode(pragmaStatement);
        }

        /// <summary>
        /// Visits the specified <see cref="EmptyStatement"/>.
        /// </summary>
        /// <param name="emptyStatement">The <see cref="EmptyStatement"/> to visit.</param>
        public virtual void VisitEmptyStatement(EmptyStatement emptyStatement)
        {
            this.VisitCompilerProjectNode(emptyStatement);
        }

        /// <summary>
        /// Visits the specified <see cref="ExpressionStatement"/>.
        /// </summary>
        /// <param name="expressionStatement">The <see cref="ExpressionStatement"/> to visit.</param>
        public virtual void VisitExpressionStatement(ExpressionStatement expressionStatement)
        {
            this.VisitCompilerProjectNode(expressionStatement);
        }

        /// <summary>
        /// Visits the specified <see cref="LabelStatement"/>.
        /// </summary>
        /// <param name="labelStatement">The <see cref="LabelStatement"/> to visit.</param>
        public virtual void VisitLabelStatement(LabelStatement labelStatement)
        {
            this.VisitCompilerProjectNode(labelStatement);
        }

        /// <summary>
        /// Visits the specified <see cref="GotoStatement"/>.
        /// </summary>
        /// <param name="gotoStatement">The <see cref="GotoStatement"/> to visit.</param>
        public virtual void VisitGotoStatement(GotoStatement gotoStatement)
        {
            this.VisitCompilerProjectNode(gotoStatement);
        }

        #endregion // case statement visit members

        #endregion //statements visit members

        #region stateMachine visit members

        /// <summary>
        /// Visits the specified <see cref="Transition"/>.
        /// </summary>
        /// <param name="transition">The <see cref="Transition"/> to visit.</param>
        public virtual void VisitTransition(Transition transition)
        {
            // State machine transitions, states, state collections and actions forward to the
            // generic hook.
            VisitCompilerProjectNode(transition);
        }

        /// <summary>
        /// Visits the specified <see cref="State"/>.
        /// </summary>
        /// <param name="state">The <see cref="State"/> to visit.</param>
        public virtual void VisitState(State state)
        {
            VisitCompilerProjectNode(state);
        }

        /// <summary>
        /// Visits the specified <see cref="MachineStates"/>.
        /// </summary>
        /// <param name="machineStates">The <see cref="MachineStates"/> to visit.</param>
        public virtual void VisitMachineStates(MachineStates machineStates)
        {
            VisitCompilerProjectNode(machineStates);
        }

        /// <summary>
        /// Visits the specified <see cref="Model.StateMachine.Action"/>.
        /// </summary>
        /// <param name="action">The <see cref="Model.StateMachine.Action"/> to visit.</param>
        public virtual void VisitAction(Model.StateMachine.Action action)
        {
            // The parameter type is qualified because an unqualified Action would refer to
            // System.Action in this file.
            VisitCompilerProjectNode(action);
        }

        #endregion // stateMachine visit members

        #region pragma visit members

        /// <summary>
        /// Visits the specified <see cref="PragmaDefinition"/>.
        /// </summary>
        /// <param name="pragmaDefinition">The <see cref="PragmaDefinition"/> to visit.</param>
        public virtual void VisitPragmaDefinition(PragmaDefinition pragmaDefinition)
        {
            VisitCompilerProjectNode(pragmaDefinition);
        }

        #endregion // pragma visit members

        #region multiple value expressions visit members

        /// <summary>
        /// Visits the specified <see cref="ArrayMultipleValueExpression"/>.
        /// </summary>
        /// <param name="arrayMultipleValueExpression">The <see cref="ArrayMultipleValueExpression"/> to visit.</param>
        public virtual void VisitArrayMultipleValueExpression(ArrayMultipleValueExpression arrayMultipleValueExpression)
        {
            // Array and structured multiple-value expressions and their elements forward
            // separately, so an element and its owning expression each reach the generic hook.
            VisitCompilerProjectNode(arrayMultipleValueExpression);
        }

        /// <summary>
        /// Visits the specified <see cref="ArrayMultipleValueElement"/>.
        /// </summary>
        /// <param name="arrayMultipleValueElement">The <see cref="ArrayMultipleValueElement"/> to visit.</param>
        public virtual void VisitArrayMultipleValueElement(ArrayMultipleValueElement arrayMultipleValueElement)
        {
            VisitCompilerProjectNode(arrayMultipleValueElement);
        }

        /// <summary>
        /// Visits the specified <see cref="StructuredMultipleValueExpression"/>.
        /// </summary>
        /// <param name="structuredMultipleValueExpression">The <see cref="StructuredMultipleValueExpression"/> to visit.</param>
        public virtual void VisitStructuredMultipleValueExpression(StructuredMultipleValueExpression structuredMultipleValueExpression)
        {
            VisitCompilerProjectNode(structuredMultipleValueExpression);
        }
        
        /// <summary>
        /// Visits the specified <see cref="StructuredMultipleValueElement"/>.
        /// </summary>
        /// <param name="structuredMultipleValueElement">The <see cref="StructuredMultipleValueElement"/> to visit.</param>
        public virtual void VisitStructuredMultipleValueElement(StructuredMultipleValueElement structuredMultipleValueElement)
        {
            VisitCompilerProjectNode(structuredMultipleValueElement);
        }

        /// <summary>
        /// Visits the specified <see cref="ThisVariableReference"/>.
        /// </summary>
        /// <param name="thisVariableReference">The <see cref="ThisVariableReference"/> to visit.</param>
        public virtual void VisitThisVariableReference(ThisVariableReference thisVariableReference)
        {
            // This and base variable references forward to the generic hook like the other
            // references.
            VisitCompilerProjectNode(thisVariableReference);
        }

        /// <summary>
        /// Visits the specified <see cref="BaseVariableReference"/>.
        /// </summary>
        /// <param name="baseVariableReference">The <see cref="BaseVariableReference"/> to visit.</param>
        public virtual void VisitBaseVariableReference(BaseVariableReference baseVariableReference)
        {
            VisitCompilerProjectNode(baseVariableReference);
        }

        #endregion // multiple value expressions visit members

        #endregion // visitor members
    }
}
