using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;


namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	#region ProfinetTimingProperties
	/// <summary>
	/// The enclosing type is allowed to throw ArgumentNullException from members where analysis
	/// would object.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Allow exception to be thrown since this is an exception condition.")]
	class ProfinetTimingProperties : AbstractBaseElement, Syritia.Fdt.Container.XmlWrapper.IProfinetTimingProperties
	{
		private IList<Syritia.Fdt.Container.XmlWrapper.IProfinetSendClockFactor> sendClockFactors;
		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetTimingProperties.SendClockFactors" />
		/// </summary>
		public IList<Syritia.Fdt.Container.XmlWrapper.IProfinetSendClockFactor> SendClockFactors
		{
			get { return sendClockFactors; }
		}

		private IList<Syritia.Fdt.Container.XmlWrapper.IProfinetReductionRatio> reductionRatios;
		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetTimingProperties.ReductionRatios" />
		/// </summary>
		public IList<Syritia.Fdt.Container.XmlWrapper.IProfinetReductionRatio> ReductionRatios
		{
			get { return reductionRatios; }
		}

		/// <summary>
		/// Constructor for <see cref="ProfinetTimingProperties"/> class.
		/// </summary>
		/// <param name="resourceManager">Specifies the <see cref="ResourceManager" /> instance from which
		/// localized messages are to be retrieved.</param>
		/// <param name="xmlReader">Specifies the XML reader instance used to populate the object.</param>
		public ProfinetTimingProperties(ResourceManager resourceManager, XmlReader xmlReader)
			: base(resourceManager, xmlReader)
		{
			try
			{
				// The lists are created after ReadSubtree, so if ReadSubtree throws they stay
				// null.
				XmlReader subtreeReader = xmlReader.ReadSubtree();
				sendClockFactors = new List<Syritia.Fdt.Container.XmlWrapper.IProfinetSendClockFactor>();
				reductionRatios = new List<Syritia.Fdt.Container.XmlWrapper.IProfinetReductionRatio>();

				while (subtreeReader.Read())
				{
					if (xmlReader.NodeType == XmlNodeType.Element)
					{
						switch (xmlReader.Name)
						{
							case "pnio:SendClockFactor":
								this.sendClockFactors.Add(new ProfinetSendClockFactor(this.resourceManager, xmlReader));
								break;

							case "pnio:ReductionRatio":
								this.reductionRatios.Add(new ProfinetReductionRatio(this.resourceManager, xmlReader));
								break;
						}
					}
				}
				subtreeReader.Close();

				// At least one SendClockFactor and one ReductionRatio are required; if one is
				// missing this is only logged, and the second check is skipped once the first has
				// failed.
				if (sendClockFactors.Count == 0)
				{
					throw new ArgumentNullException("pnio:SendClockFactor");
				}
				if (reductionRatios.Count == 0)
				{
					throw new ArgumentNullException("pnio:ReductionRatio");
				}
			}
			catch (ArgumentNullException exception)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException", exception.Message, System.Diagnostics.TraceEventType.Error);
			}
		}

		/// <summary>
		/// This constructor is used by the <see cref="Clone"/>-method and copies all references instead of allocating
		/// new elements. The inherited object is also shallow-copied.
		/// </summary>
		/// <param name="profinetTimingProperties">The interface from where the data is read.</param>
		public ProfinetTimingProperties(ProfinetTimingProperties profinetTimingProperties)
			: base(profinetTimingProperties)
		{
			// Copies the lists, but the factor and ratio entries are shared with the source.
			sendClockFactors = new List<Syritia.Fdt.Container.XmlWrapper.IProfinetSendClockFactor>(profinetTimingProperties.SendClockFactors);
			reductionRatios = new List<Syritia.Fdt.Container.XmlWrapper.IProfinetReductionRatio>(profinetTimingProperties.ReductionRatios);
		}

		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetTimingProperties.Clone" />.
		/// </summary>
		/// <returns>An exact copy of the instance.</returns>
		public override Object Clone()
		{
			return new ProfinetTimingProperties(this);
		}

		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetTimingProperties.WriteInstanceToXml" />.
		/// </summary>
		/// <param name="xmlWriter">The <see cref="XmlWriter" /> instance to which the XML object will be written.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			if (xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}

			xmlWriter.WriteStartElement("pnio", "TimingProperties", "x-schema:#FDTProfinetIOParameterSchema.xml");

			//Write base attributes.
			this.WriteBaseAttributes(xmlWriter);

			// All send clock factors are written before all reduction ratios, whatever their order
			// in the source XML.
			foreach (Syritia.Fdt.Container.XmlWrapper.IProfinetSendClockFactor profinetSendClockFactor in sendClockFactors)
			{
				profinetSendClockFactor.WriteInstanceToXml(xmlWriter);
			}

			foreach (Syritia.Fdt.Container.XmlWrapper.IProfinetReductionRatio profinetReductionRatio in reductionRatios)
			{
				profinetReductionRatio.WriteInstanceToXml(xmlWriter);
			}

			xmlWriter.WriteEndElement();
		}
	}
	#endregion
}
