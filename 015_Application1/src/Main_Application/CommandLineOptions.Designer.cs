namespace Siemens.Energy.Siguard.Engineer.GraphicsService.Properties
{
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  internal partial class Resources
  {

    private static global::System.Resources.ResourceManager resourceMan;

    private static global::System.Globalization.CultureInfo resourceCulture;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal Resources()
    {
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager
    {
      get
      {
        if (object.ReferenceEquals(resourceMan, null))
        {
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Siemens.Energy.Siguard.Engineer.GraphicsService.Properties.Resources", typeof(Resources).Assembly);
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

    internal static System.Drawing.Bitmap AddCoordinate
    {
      get
      {
        object obj = ResourceManager.GetObject("AddCoordinate", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap ChangeCoordnate
    {
      get
      {
        object obj = ResourceManager.GetObject("ChangeCoordnate", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap Copy
    {
      get
      {
        object obj = ResourceManager.GetObject("Copy", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap Cut
    {
      get
      {
        object obj = ResourceManager.GetObject("Cut", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap Delete
    {
      get
      {
        object obj = ResourceManager.GetObject("Delete", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap DeleteCoordinate
    {
      get
      {
        object obj = ResourceManager.GetObject("DeleteCoordinate", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap Drag
    {
      get
      {
        object obj = ResourceManager.GetObject("Drag", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap Duplicate
    {
      get
      {
        object obj = ResourceManager.GetObject("Duplicate", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap FlyToCamera
    {
      get
      {
        object obj = ResourceManager.GetObject("FlyToCamera", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap FlyToCoordnate
    {
      get
      {
        object obj = ResourceManager.GetObject("FlyToCoordnate", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap Navigate
    {
      get
      {
        object obj = ResourceManager.GetObject("Navigate", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap New
    {
      get
      {
        object obj = ResourceManager.GetObject("New", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap Open
    {
      get
      {
        object obj = ResourceManager.GetObject("Open", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap Pan
    {
      get
      {
        object obj = ResourceManager.GetObject("Pan", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap Paste
    {
      get
      {
        object obj = ResourceManager.GetObject("Paste", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap RestartGoogleEarth
    {
      get
      {
        object obj = ResourceManager.GetObject("RestartGoogleEarth", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap Select
    {
      get
      {
        object obj = ResourceManager.GetObject("Select", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap ZoomIn
    {
      get
      {
        object obj = ResourceManager.GetObject("ZoomIn", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap ZoomOut
    {
      get
      {
        object obj = ResourceManager.GetObject("ZoomOut", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    internal static System.Drawing.Bitmap ZoomSelect
    {
      get
      {
        object obj = ResourceManager.GetObject("ZoomSelect", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }
  }
}
