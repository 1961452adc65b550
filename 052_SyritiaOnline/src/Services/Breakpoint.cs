/*
 * Represents a breakpoint as a source file plus a start and end line and column, with an Enabled
 * flag that can be toggled. If the breakpoint was built with a debug service, enabling it asks the
 * service to set a breakpoint at the start position, and disabling it asks the service to reset
 * this breakpoint. Without a service, only the flag changes. Equality and hashing use the file
 * name, compared case-insensitively, and the four positions. They ignore Enabled, the service and
 * the assembly name.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Syritia.Online.Services
{
  /// <summary>
  /// Defines a breakpoint for the IEC code.
  /// </summary>
  public class Breakpoint : IEquatable<Breakpoint>, INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;

    private bool enabled;
    private readonly int endColumn;
    private readonly int endLine;
    private readonly string sourceFile;
    private readonly int startColumn;
    private readonly int startLine;
    private readonly IDebugService2 debugService;
    private readonly string assemblyName;

    /// <summary>
    /// Starts enabled without calling the debug service. The chained constructor sets the field
    /// directly, and the service is assigned only after it runs.
    /// </summary>
    public Breakpoint(
      IDebugService2 debugService,
      string assemblyName,
      string sourceFile,
    int startLine,
    int endLine,
    int startColumn,
    int endColumn)
      : this(sourceFile, startLine, endLine, startColumn, endColumn, true)
    {
      this.debugService = debugService;
      this.assemblyName = assemblyName;
    }

    /// <summary>
    /// Leaves the debug service null, so toggling Enabled on such an instance only updates the flag
    /// and raises PropertyChanged.
    /// </summary>
    public Breakpoint(string sourceFile, int startLine, int endLine, int startColumn, int endColumn, bool enabled)
    {
      this.sourceFile = sourceFile;
      this.startLine = startLine;
      this.endLine = endLine;
      this.startColumn = startColumn;
      this.endColumn = endColumn;
      this.enabled = enabled;
    }

    public bool Enabled
    {
      get
      {
        return enabled;
      }
      set
      {
        // Setting the current value does nothing: there is no service call and no event.
        if (enabled != value)
        {
          if (value)
          {
            this.enabled = true;
            if (this.debugService != null)
            {
              // Only the start line and column reach the service; the end position is not passed.
              this.debugService.SetBreakpoint(assemblyName, this.sourceFile, this.startLine, this.startColumn);
            }
          }
          else
          {
            this.enabled = false;
            if (this.debugService != null)
            {
              // Passes this object itself, unlike SetBreakpoint, which receives separate values.
              this.debugService.ResetBreakpoint(this);
            }
          }
          // The flag is stored before the service call. If the service throws, the flag stays
          // changed but no event is raised.
          OnPropertyChanged("Enabled");
        }
      }
    }

    public int EndColumn
    {
      get
      {
        return endColumn;
      }
    }

    public int EndLine
    {
      get
      {
        return endLine;
      }
    }

    public string SourceFile
    {
      get
      {
        return sourceFile;
      }
    }

    public int StartColumn
    {
      get
      {
        return startColumn;
      }
    }

    public int StartLine
    {
      get
      {
        return startLine;
      }
    }

    public override string ToString()
    {
      return String.Format(CultureInfo.InvariantCulture, "{0}#{1},{2},{3},{4}", this.sourceFile, this.startLine, this.startColumn, this.endLine, this.endColumn);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as Breakpoint);
    }

    public bool Equals(Breakpoint other)
    {
      if (Object.ReferenceEquals(other, this))
      {
        return true;
      }
      if (Object.ReferenceEquals(other, null))
      {
        return false;
      }
      // File names are compared ordinally ignoring case, so MAIN and main match.
      return
        String.Compare(this.sourceFile, other.sourceFile, StringComparison.OrdinalIgnoreCase) == 0
        && this.startLine == other.startLine
        && this.endLine == other.endLine
        && this.startColumn == other.startColumn
        && this.endColumn == other.endColumn;
    }

    public override int GetHashCode()
    {
      var result =
        this.startLine.GetHashCode()
        ^ this.endLine.GetHashCode()
        ^ this.startColumn.GetHashCode()
        ^ this.endColumn.GetHashCode();

      if (this.sourceFile != null)
      {
        // Upper-casing keeps the hash in line with the case-insensitive comparison in Equals. A
        // null file adds nothing to the hash.
        result ^= this.sourceFile.ToUpperInvariant().GetHashCode();
      }
      return result;
    }

    public static bool operator ==(Breakpoint left, Breakpoint right)
    {
      // Two nulls, or the same instance, are settled before Equals is called, so a null left
      // operand never reaches a member call.
      if (Object.ReferenceEquals(left, right))
      {
        return true;
      }
      if (Object.ReferenceEquals(left, null) || Object.ReferenceEquals(right, null))
      {
        return false;
      }
      return left.Equals(right);
    }

    public static bool operator !=(Breakpoint left, Breakpoint right)
    {
      return !(left == right);
    }

    private void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

  }
}
