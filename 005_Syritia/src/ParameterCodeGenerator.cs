/*
 * Gives each parameter of a generated call its own CUtlMSILGenerator, wrapped with two flags:
 * whether a type conversion is required and whether the parameter is global. ParameterCodeManager
 * creates these wrappers and appends them in call order. It later hands them out as
 * ParameterGenerator views, either one by position or all at once. A view holds the same wrapper
 * object rather than a copy, so flags set on a wrapper after a view was made are still seen
 * through that view.
 */
using Microsoft.CSharp;
using Mono.Cecil.Cil;
using System;
using System.Collections.Generic;
using System.Reflection.Emit;
using System.Runtime.InteropServices;

/// <summary>
/// This class holds the code generator of a single parameter and its flags
/// </summary>
internal class ParameterCodeGeneratorWrapper
{
    /// <summary>
    /// Set only by the constructor, so the generator stays tied to this wrapper for its whole life.
    /// </summary>
    private CUtlMSILGenerator m_pParameterCode;
    private bool m_bIsTypeConversionRequired;
    private bool m_bIsGlobalParameter;


    public CUtlMSILGenerator GetCodeGenerator()
    {
        return m_pParameterCode;
    }


    /// <summary>
    /// MarshalAs U1 makes the bool cross to unmanaged code as a single byte, and the same holds for
    /// the other flag accessors.
    /// </summary>
    public void SetTypeConversionRequired([MarshalAs(UnmanagedType.U1)]bool bFlag)
    {
        m_bIsTypeConversionRequired = bFlag;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    public bool GetIsTypeConversionRequired()
    {
        return m_bIsTypeConversionRequired;
    }


    public void SetGlobalParameter([MarshalAs(UnmanagedType.U1)]bool bFlag)
    {
        m_bIsGlobalParameter = bFlag;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    public bool GetIsGlobalParameter()
    {
        return m_bIsGlobalParameter;
    }


    public ParameterCodeGeneratorWrapper(CUtlMSILGenerator pParameterCodeGenerator)
    {
        m_pParameterCode = pParameterCodeGenerator;
        // Both flags start false until a caller sets them on the wrapper returned by the manager.
        m_bIsTypeConversionRequired = false;
        m_bIsGlobalParameter = false;
    }
}


/// <summary>
/// Gives access to the code generator wrapper of a single parameter
/// </summary>
internal class ParameterGenerator
{
    private ParameterCodeGeneratorWrapper m_pCodeGenWrapper;


    public ParameterGenerator(ParameterCodeGeneratorWrapper pCodeGenWrapper)
    {
        m_pCodeGenWrapper = pCodeGenWrapper;
    }


    /// <summary>
    /// The wrapper made here is private to this view and no member exposes it, so IsGlobalVariable
    /// always returns false for generators built this way.
    /// </summary>
    public ParameterGenerator(CUtlMSILGenerator parameterCode)
    {
        m_pCodeGenWrapper = new ParameterCodeGeneratorWrapper(parameterCode);
    }


    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsGlobalVariable()
    {
        return m_pCodeGenWrapper.GetIsGlobalParameter();
    }
}


/// <summary>
/// Keeps the code generator wrappers of the parameters
/// </summary>
internal class ParameterCodeManager
{
    /// <summary>
    /// A wrapper's index in this list is its parameter's order number, because wrappers are only
    /// appended.
    /// </summary>
    List<ParameterCodeGeneratorWrapper> m_lParametersCode;


    public ParameterCodeManager():base(){
        m_lParametersCode = new List<ParameterCodeGeneratorWrapper>();
    }


    /// <summary>
    /// Builds a fresh list on every call, but each generator in it shares its wrapper with the
    /// manager's list.
    /// </summary>
    public List<ParameterGenerator> PrepareListOfGenerators()
    {
        int nParametersCount = m_lParametersCode.Count;
        List<ParameterGenerator> parametersGenerators = new List<ParameterGenerator>();
        for (int nParameterSeqNum = 0; nParameterSeqNum < nParametersCount; nParameterSeqNum++)
        {
            ParameterCodeGeneratorWrapper pCodeGenWrapper = m_lParametersCode[nParameterSeqNum];
            parametersGenerators.Add(new ParameterGenerator(pCodeGenWrapper));
        }
        return parametersGenerators;
    }


    public ParameterGenerator PrepareGenerator(int nParameterOrderNumber)
    {
        // Only the upper bound is checked: an index past the end gives null, while a negative
        // index makes the list indexer throw ArgumentOutOfRangeException.
        if (nParameterOrderNumber >= m_lParametersCode.Count)
        {
            return null;
        }
        return new ParameterGenerator(m_lParametersCode[nParameterOrderNumber]);
    }


    public int GetParametersCount()
    {
        return m_lParametersCode.Count;
    }


    /// <summary>
    /// Appends a new wrapper whose generator receives bDiscardCilCode, and returns the wrapper so
    /// the caller can set its flags.
    /// </summary>
    public ParameterCodeGeneratorWrapper GetNextParameterCodeKeeperWrapper([MarshalAs(UnmanagedType.U1)]bool bDiscardCilCode)
    {
        ParameterCodeGeneratorWrapper pCurParameterCodeKeeperWrapper = new ParameterCodeGeneratorWrapper(new CUtlMSILGenerator(bDiscardCilCode));
        m_lParametersCode.Add(pCurParameterCodeKeeperWrapper);
        return pCurParameterCodeKeeperWrapper;
    }

    
    /// <summary>
    /// Appends just like the public variant but returns only the generator, so this parameter's
    /// flags can be changed only through the wrapper held in the list.
    /// </summary>
    protected CUtlMSILGenerator GetNextParameterCodeKeeper([MarshalAs(UnmanagedType.U1)]bool bDiscardCilCode)
    {
        ParameterCodeGeneratorWrapper pCurParameterCodeKeeperWrapper = new ParameterCodeGeneratorWrapper(new CUtlMSILGenerator(bDiscardCilCode));
        m_lParametersCode.Add(pCurParameterCodeKeeperWrapper);
        return pCurParameterCodeKeeperWrapper.GetCodeGenerator();
    }
}
