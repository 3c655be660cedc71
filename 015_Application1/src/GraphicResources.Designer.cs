namespace Siemens.Energy.Siguard.Engineer.GraphicsService.Resources
{
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  internal partial class GraphicResources
  {
    private static global::System.Resources.ResourceManager resourceMan;

    private static global::System.Globalization.CultureInfo resourceCulture;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal GraphicResources()
    {
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager
    {
      get
      {
        if (object.ReferenceEquals(resourceMan, null))
        {
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Siemens.Energy.Siguard.Engineer.GraphicsService.Resources.GraphicResources", typeof(GraphicResources).Assembly);
          resourceMan = temp;
        }
        return resourceMan;
      }
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture
    {
      get
      {
        return resourceCulture;
      }
      set
      {
        resourceCulture = value;
      }
    }

    internal static System.Drawing.Icon SIGUARD_br
    {
      get
      {
        object obj = ResourceManager.GetObject("SIGUARD_br", resourceCulture);
        return ((System.Drawing.Icon)(obj));
      }
    }

    internal static System.Drawing.Icon CRITICAL
    {
      get
      {
        object obj = ResourceManager.GetObject("Critical", resourceCulture);
        return ((System.Drawing.Icon)(obj));
      }
    }
  }
}
