using Mono.Cecil.Cil;
using System.Collections.Generic;
using System.Reflection.Emit;
using System.Runtime.InteropServices;

/// <summary>
/// PROBLEM: OpCode instructions have to have Instruction signature and Label signature wasn't
/// acceptable, because when we got an Instruction in one function to branch to, 
/// we can get the same instruction in another function and wanted then to use the same Label
/// SOLUTION is:
/// - created a LabelKeeper which allocates the storage for Labels
/// - use a map to convert Instructions to Labels
/// </summary>
internal class LabelKeeper
{
    Dictionary<Mono.Cecil.Cil.Instruction, Label> map;

    /// <summary>
    /// The first label stored for an instruction is kept; later adds for the same instruction are
    /// ignored, so every branch to it uses one label.
    /// </summary>
    public void add(Mono.Cecil.Cil.Instruction instr, Label label)
    {
        if (!map.ContainsKey(instr))
        {
            map.Add(instr, label);
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException when no label was added, so check isLabelCreated first.
    /// </summary>
    public Label getLabel(Mono.Cecil.Cil.Instruction instr)
    {
        return map[instr];
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool isLabelCreated(Mono.Cecil.Cil.Instruction instr)
    {
        return map.ContainsKey(instr);
    }

    public LabelKeeper()
    {
        map = new Dictionary<Mono.Cecil.Cil.Instruction, Label>();
    }
}
