/*
 * Prints the documentation of every DTM proxy in a project subtree as one text document built from
 * templates in the FDTResources assembly. Print walks the tree depth-first through ProceedProxies.
 * Each non-root proxy adds a block describing the node, then its documentation groups, which
 * BuildDocument expands recursively into Begin, parameter and End templates. Values reach the
 * templates by reflection: each property of the container interface is read from the object and
 * substituted for the matching $$ token. The finished string gets date and time values, is kept in
 * Document and is sent to DocumentPrinter under the proxy's name.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Resources;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Fdt.Mediator
{
	public class PrintDocumentation
    {
		private ResourceManager fdtResourcesAssembly;
		private FdtMediator fdtmediator;
		private ResourceManager fdtResourceManagerSrings;

		public PrintDocumentation()
        {
		}
		
		/// <summary>
		/// Templates are byte-array resources read as ASCII text; for a missing name GetObject
		/// returns null and GetString throws.
		/// </summary>
		private string GetResourceString(string resourcename)
        {
			var bytes = (byte[])fdtResourcesAssembly.GetObject(resourcename);
			return System.Text.Encoding.ASCII.GetString(bytes);
		}

		/// <summary>
		/// Looks up a public property by name on the runtime type and returns null when there is
		/// none; an exception thrown by the getter propagates, wrapped by reflection.
		/// </summary>
		private static object GetPropertyValue(object workingInstance, string identifier)
        {
			var propertyInfo = workingInstance.GetType().GetProperty(identifier);
			return propertyInfo != null ? propertyInfo.GetValue(workingInstance, null) : null;
		}

		private void ParameterMain(IDtmDocumentationVariable dtmdoc, ref string stream)
        {
			var parameter = GetResourceString("Print.Tree.Parameter.Main");
			parameter = parameter.Replace("##Name", fdtResourceManagerSrings.GetString("Print.Tree.Parameter.Main.Name"));
			parameter = parameter.Replace("##NodeID", fdtResourceManagerSrings.GetString("Print.Tree.Parameter.Main.NodeID"));
			parameter = parameter.Replace("##Descriptor", fdtResourceManagerSrings.GetString("Print.Tree.Parameter.Main.Descriptor"));
			parameter = parameter.Replace("##Display", fdtResourceManagerSrings.GetString("Print.Tree.Parameter.Main.Display"));
			// Property names come from the interface type, not the object's class, so only members
			// the interface declares are substituted; each $$Name token gets the value of the
			// property with that name.
			var workingClass = System.Type.GetType("Syritia.Fdt.Container.XmlWrapper.IDtmDocumentationVariable, Syritia.Fdt.Container");
			foreach (var propertyInstance in workingClass.GetMembers())
            {
				if (propertyInstance.MemberType == System.Reflection.MemberTypes.Property)
                {
					try
                    {
						var value = GetPropertyValue(dtmdoc, propertyInstance.Name);
						// A null value throws here and the catch clears the token; a non-string
						// value clears it too, while an empty string leaves the token in place.
						if (value.GetType().Equals(typeof(string)))
                        {
							var strVal = (string)value;
							if (!string.IsNullOrEmpty(strVal))
                            {
								parameter = parameter.Replace("$$" + propertyInstance.Name, strVal);
							}
						}
						else
                        {
							parameter = parameter.Replace("$$" + propertyInstance.Name, string.Empty);
						}
					}
					catch
                    {
						parameter = parameter.Replace("$$" + propertyInstance.Name, string.Empty);
					}
				}
			}
			stream += parameter;
		}

		private void Vendor(IProjectNode projectNode, ref string stream)
        {
			var vendor = GetResourceString("Print.Tree.Vendor");
			vendor = vendor.Replace("##Name", fdtResourceManagerSrings.GetString("Print.Tree.Vendor.Name"));
			vendor = vendor.Replace("##OriginalName", fdtResourceManagerSrings.GetString("Print.Tree.Vendor.OriginalName"));
			vendor = vendor.Replace("##Parent", fdtResourceManagerSrings.GetString("Print.Tree.Vendor.Parent"));
			vendor = vendor.Replace("##SystemTag", fdtResourceManagerSrings.GetString("Print.Tree.Vendor.SystemTag"));
			vendor = vendor.Replace("##Vendor", fdtResourceManagerSrings.GetString("Print.Tree.Vendor.Vendor"));
			vendor = vendor.Replace("##Date", fdtResourceManagerSrings.GetString("Print.Tree.Vendor.Date"));
			vendor = vendor.Replace("##Version", fdtResourceManagerSrings.GetString("Print.Tree.Vendor.Version"));
			var workingClass = System.Type.GetType("Syritia.Fdt.Container.IProjectNode, Syritia.Fdt.Container");
			foreach (var propertyInstance in workingClass.GetMembers())
            {
				if (propertyInstance.MemberType == System.Reflection.MemberTypes.Property)
                {
					try
                    {
						// Here a null or empty value clears the token, while a non-string value
						// makes the cast throw, and the empty catch leaves the token untouched.
						var value = (string)GetPropertyValue(projectNode, propertyInstance.Name);
						if (!string.IsNullOrEmpty(value)){
							vendor = vendor.Replace("$$" + propertyInstance.Name, value);
						}
						else
                        {
							vendor = vendor.Replace("$$" + propertyInstance.Name, string.Empty);
						}
					}
					catch
                    {
					}
				}
			}
			// $$Parent gets the parent's name; below a channel proxy that has its own parent, the
			// grandparent's SystemTag is prefixed, e.g. "Tag1/Channel0".
			if (projectNode.Parent != null)
			{
				if (projectNode.Parent is IFdtChannelProxy && projectNode.Parent.Parent != null)
                {
					var parent = projectNode.Parent.Parent.SystemTag;
					vendor = vendor.Replace("$$Parent", parent + "/" + projectNode.Parent.Name);
				}
				else
				{
					vendor = vendor.Replace("$$Parent", projectNode.Parent.Name);
				}
			}
			stream += vendor;
		}

		public void Print(FdtMediator fdtMediator, IDtmProxy dtmProxy)
        {
			// Nothing is built or printed when either argument is null.
			if(dtmProxy != null && fdtMediator != null)
            {
				fdtmediator = fdtMediator;
				fdtResourcesAssembly = new ResourceManager("FDTResources.PrintTemplates", System.Reflection.Assembly.Load("FDTResources"));
				fdtResourceManagerSrings = new ResourceManager("FDTResources.Strings", System.Reflection.Assembly.Load("FDTResources"));
				// The documentation of the DTMs below the node, between the header and the footer.
				var document = string.Empty;
				Header(ref document);
				ProceedProxies(dtmProxy, ref document);
				Footer(ref document);
				ReplaceConstants(ref document);
				Document = document;
				DocumentPrinter.Print(fdtMediator.MainWinHandle, fdtMediator, dtmProxy.Name, document);
			}
		}

		/// <summary>
		/// Gets the text that the last <see cref="Print"/> filled and printed.
		/// </summary>
		public string Document { get; private set; }

		/// <summary>
		/// The root node is skipped but its children are visited. Nodes that are not DTM proxies
		/// add nothing themselves yet still pass the walk on to their children, so output follows
		/// depth-first pre-order.
		/// </summary>
		private void ProceedProxies(IProjectNode node, ref string doctext)
        {
			var proxy = node as IDtmProxy;
			if (!node.IsRoot && proxy != null)
            {
				Vendor(node, ref doctext);
				foreach (var varItem in proxy.GetDocumentation())
                {
					// Groups that are null, print as an empty string or have no variables list are
					// skipped.
					if (varItem != null && !string.IsNullOrEmpty(varItem.ToString()) && varItem.DtmDocumentationVariablesList != null)
                    {
						BuildDocument(varItem.DtmDocumentationVariablesList, ref doctext);
					}
				}
			}
			foreach (IProjectNode subNode in node.Children)
            {
				ProceedProxies(subNode, ref doctext);
			}
		}

		/// <summary>
		/// Each group appends its Begin template only when it has a name, then its parameters, then
		/// always its End template. Its nested groups come after End, so they follow their parent's
		/// Begin/End pair rather than sit inside it.
		/// </summary>
		protected void BuildDocument(IList<IDtmDocumentationVariables> dtmDocumentationVariablesList, ref string svalue)
        {
			foreach (var dtmDocumentationVariables in dtmDocumentationVariablesList)
            {
				if (!string.IsNullOrEmpty(dtmDocumentationVariables.Name))
                {
					var tagName = GetResourceString("Print.Tree.Parameter.Begin");
					tagName = tagName.Replace("$$Name", dtmDocumentationVariables.Name);
					if (!string.IsNullOrEmpty(tagName))
                    {
						svalue += tagName;
					}
				}
				// A null variable list prints no parameters for this group; its End template and
				// later siblings are still printed.
				if (dtmDocumentationVariables.DtmDocumentationVariableList != null)
				foreach (var dtmDocumentationVariable in dtmDocumentationVariables.DtmDocumentationVariableList)
                {
					ParameterMain(dtmDocumentationVariable, ref svalue);
				}

				svalue += GetResourceString("Print.Tree.Parameter.End");
				if (dtmDocumentationVariables.DtmDocumentationVariablesList != null)
					BuildDocument(dtmDocumentationVariables.DtmDocumentationVariablesList, ref svalue);
			}
		}
		
		/// <summary>
		/// $$DateTime goes first because $$Date is its prefix; replaced the other way round,
		/// "$$DateTime" would turn into the date followed by "Time".
		/// </summary>
		private void ReplaceConstants(ref string stream)
        {
			var currentDtTm = DateTime.Now;
			stream = stream.Replace("$$DateTime", currentDtTm.ToString("f"));
			stream = stream.Replace("$$Time", currentDtTm.ToString("t"));
			stream = stream.Replace("$$Date", currentDtTm.ToString("f"));
		}

		private void Header(ref string stream)
        {
			var footer = GetResourceString("Print.Tree.Header");	
			stream += footer;	
		}

		private void Footer(ref string stream)
        {
			var footer = GetResourceString("Print.Tree.Footer");	
			stream += footer;
		}
    }
}
