/*
 * Groups four reflected FieldInfo references in one holder with public fields.
 */
using System.Reflection;

public class SFieldWithAttrX
{
	public FieldInfo m_pField;

	public FieldInfo m_pRetain;

	public FieldInfo m_pParent;

	public FieldInfo m_pGParent;
}
