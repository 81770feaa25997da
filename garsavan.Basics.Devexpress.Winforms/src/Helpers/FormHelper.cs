/*
 * Saves and restores a form's window placement and the layouts of DevExpress dock and document
 * managers, split containers, grids, pivot grids and tree lists, all through a DataStore under one
 * key name. Each store call writes the window bounds under the entry "FormData", then the optional
 * managers under "DockManager" and "DocumentManager", and then walks the control tree, storing
 * each container or view under its own Name. DevExpress layouts are kept as JSON-serialized byte
 * arrays, and splitter values are kept as integer text. Loading reads the same entries in the same
 * order and skips any entry the store returns as null, so a form with nothing stored stays as it
 * is. The Access overloads take the window bounds from the Access form but the layouts from the
 * WinForms form.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraPivotGrid.Data;
using DevExpress.XtraTreeList;
using garsavan.Basics.Core.Data;
using Newtonsoft.Json;
using Form = System.Windows.Forms.Form;

namespace garsavan.Basics.Devexpress.Winforms.Helpers {
  public class FormHelper {
    /// <summary>
    /// Holds the window bounds as they are written to JSON. One shape serves both WinForms and
    /// Access forms, but the Access constructor never sets Maximized, so it stays false on that
    /// path.
    /// </summary>
    [Serializable]
    private class FormData {

      public int Width { get; set; }

      public int Height { get; set; }

      public int Left { get; set; }

      public int Top { get; set; }

      /// <summary>
      /// Only the WinForms constructor fills this, and only SetForm(Form) reads it back.
      /// </summary>
      public bool Maximized { get; set; }

      /// <summary>
      /// leerer Konstruktor muß vorhanden sein, sonst meckert NewtonSoft.Json
      /// </summary>
      public FormData() {
      }

      /// <summary>
      /// The values are read in their current state, except that a minimized form uses its restored
      /// bounds. If the form is maximized, Width, Height, Left and Top are the maximized bounds, not
      /// the restored ones.
      /// </summary>
      public FormData(Form form) {
        // Only the minimized state is mapped to RestoreBounds, and Maximized is then false. A form
        // saved while minimized therefore comes back as Normal at its last normal size.
        var bounds = form.WindowState == FormWindowState.Minimized ? form.RestoreBounds : form.Bounds;
        Width = bounds.Width;
        Height = bounds.Height;
        Left = bounds.Left;
        Top = bounds.Top;
        Maximized = form.WindowState == FormWindowState.Maximized;
      }

      /// <summary>
      /// StartPosition Manual makes WinForms use the assigned Left and Top instead of its own
      /// placement when the form is first shown.
      /// </summary>
      public void SetForm(Form form) {
        form.Width = Width;
        form.Height = Height;
        form.Left = Left;
        form.Top = Top;
        form.WindowState = Maximized ? FormWindowState.Maximized : FormWindowState.Normal;
        form.StartPosition = FormStartPosition.Manual;
      }


      /// <summary>
      /// Reads the inside size and the window position of the Access form. Maximized keeps its
      /// default of false.
      /// </summary>
      public FormData(Microsoft.Office.Interop.Access.Form form) {
        Width = form.InsideWidth;
        Height = form.InsideHeight;
        Left = form.WindowLeft;
        Top = form.WindowTop;
      }

      /// <summary>
      /// Sets the inside size first and then moves the window. No window state is applied on this
      /// path.
      /// </summary>
      public void SetForm(Microsoft.Office.Interop.Access.Form form) {
        form.InsideWidth = Width;
        form.InsideHeight = Height;
        form.Move(Left, Top);
      }
    }

    /// <summary>
    /// The key is the form type's namespace, a dot and the form's Name. For example, a form named
    /// "MainForm" in namespace "App.UI" is stored under "App.UI.MainForm", so two such forms with
    /// the same namespace and Name share one key.
    /// </summary>
    public static void StoreFormSettings(DataStore datastore, Form form, DockManager dockmanager = null, DocumentManager documentmanager = null) {
      StoreFormSettings(datastore, form.GetType().Namespace + "." + form.Name, form, dockmanager, documentmanager);
    }

    /// <summary>
    /// A null datastore makes the call do nothing. The form must not be null, because SaveForm and
    /// SaveControls use it without a check.
    /// </summary>
    public static void StoreFormSettings(DataStore datastore, string keyname, Form form, DockManager dockmanager = null, DocumentManager documentmanager = null) {
      if (datastore == null) {
        return;
      }

      SaveForm(datastore, keyname, form);

      if (dockmanager != null) {
        SaveDockmanager(datastore, keyname, dockmanager);
      }

      if (documentmanager != null) {
        SaveDocumentmanager(datastore, keyname, documentmanager);
      }

      // Control entries sit beside "FormData", "DockManager" and "DocumentManager" under the same
      // key. To keep the entries apart, control Names must differ from these three names and from
      // each other.
      SaveControls(datastore, keyname, form);
    }

    public static void LoadFormSettings(DataStore datastore, Form form, DockManager dockmanager = null, DocumentManager documentmanager = null) {
      LoadFormSettings(datastore, form.GetType().Namespace + "." + form.Name, form, dockmanager, documentmanager);
    }

    /// <summary>
    /// Follows the same order as the store call, so each entry is read back by the step that wrote
    /// it.
    /// </summary>
    public static void LoadFormSettings(DataStore datastore, string keyname, Form form, DockManager dockmanager = null, DocumentManager documentmanager = null) {
      if (datastore == null) {
        return;
      }

      LoadForm(datastore, keyname, form);

      if (dockmanager != null) {
        LoadDockmanager(datastore, keyname, dockmanager);
      }

      if (documentmanager != null) {
        LoadDocumentmanager(datastore, keyname, documentmanager);
      }

      LoadControls(datastore, keyname, form);
    }





    /// <summary>
    /// Even in the Access variant, the key is built from the WinForms form.
    /// </summary>
    public static void StoreFormSettings(DataStore datastore, Form form, Microsoft.Office.Interop.Access.Form accForm, DockManager dockmanager = null, DocumentManager documentmanager = null) {
      StoreFormSettings(datastore, form.GetType().Namespace + "." + form.Name, form, accForm, dockmanager, documentmanager);
    }

    public static void StoreFormSettings(DataStore datastore, string keyname, Form form, Microsoft.Office.Interop.Access.Form accForm, DockManager dockmanager = null, DocumentManager documentmanager = null) {
      if (datastore == null) {
        return;
      }

      // Only the window bounds come from the Access form here.
      SaveForm(datastore, keyname, accForm);

      if (dockmanager != null) {
        SaveDockmanager(datastore, keyname, dockmanager);
      }

      if (documentmanager != null) {
        SaveDocumentmanager(datastore, keyname, documentmanager);
      }

      SaveControls(datastore, keyname, form);
    }


    public static void LoadFormSettings(DataStore datastore, Form form, Microsoft.Office.Interop.Access.Form accForm, DockManager dockmanager = null, DocumentManager documentmanager = null) {
      LoadFormSettings(datastore, form.GetType().Namespace + "." + form.Name, form, accForm, dockmanager, documentmanager);
    }

    /// <summary>
    /// A null datastore makes this a no-op, just as in the WinForms variant.
    /// </summary>
    public static void LoadFormSettings(DataStore datastore, string keyname, Form form, Microsoft.Office.Interop.Access.Form accForm, DockManager dockmanager = null, DocumentManager documentmanager = null) {
      if (datastore == null) {
        return;
      }

      // The bounds go to the Access form, while LoadControls still walks the WinForms form.
      LoadForm(datastore, keyname, accForm);

      if (dockmanager != null) {
        LoadDockmanager(datastore, keyname, dockmanager);
      }

      if (documentmanager != null) {
        LoadDocumentmanager(datastore, keyname, documentmanager);
      }

      LoadControls(datastore, keyname, form);
    }




    private static void SaveForm(DataStore datastore, string keyname, Form form) {
      var data = new FormData(form);

      // The stored value is JSON text in declaration order, such as
      // {"Width":800,"Height":600,"Left":10,"Top":20,"Maximized":false}.
      var bytes = JsonConvert.SerializeObject(data);
      datastore.StoreFormSettings(keyname, "FormData", bytes);
    }

    private static void LoadForm(DataStore datastore, string keyname, Form form) {
      var bytes = datastore.LoadFormSettings(keyname, "FormData");
      if (bytes == null) {
        return;
      }

      var data = JsonConvert.DeserializeObject<FormData>(bytes);
      data.SetForm(form);
    }

    private static void SaveForm(DataStore datastore, string keyname, Microsoft.Office.Interop.Access.Form accForm) {
      var data = new FormData(accForm);

      var bytes = JsonConvert.SerializeObject(data);
      datastore.StoreFormSettings(keyname, "FormData", bytes);
    }

    private static void LoadForm(DataStore datastore, string keyname, Microsoft.Office.Interop.Access.Form accForm) {
      var bytes = datastore.LoadFormSettings(keyname, "FormData");
      if (bytes == null) {
        return;
      }

      var data = JsonConvert.DeserializeObject<FormData>(bytes);
      data.SetForm(accForm);
    }










    /// <summary>
    /// The layout is written to a memory stream, and its bytes are then JSON-serialized. Newtonsoft
    /// writes a byte array as one Base64 string, so the stored entry is text.
    /// </summary>
    private static void SaveDockmanager(DataStore datastore, string keyname, DockManager dockmanager) {
      var datastream = new MemoryStream();
      dockmanager.SaveLayoutToStream(datastream);

      var bytes = JsonConvert.SerializeObject(datastream.ToArray());
      datastore.StoreFormSettings(keyname, "DockManager", bytes);

      datastream.Dispose();
    }

    private static void LoadDockmanager(DataStore datastore, string keyname, DockManager dockmanager) {
      var bytes = datastore.LoadFormSettings(keyname, "DockManager");
      if (bytes == null) {
        return;
      }

      // Reverses the save: the Base64 JSON string becomes bytes again. The new stream starts at
      // position 0, which is where RestoreLayoutFromStream reads from.
      var datastream = new MemoryStream(JsonConvert.DeserializeObject<byte[]>(bytes));
      dockmanager.RestoreLayoutFromStream(datastream);

      datastream.Dispose();
    }

    /// <summary>
    /// Works like the dock manager path, except that the layout belongs to the manager's View.
    /// </summary>
    private static void SaveDocumentmanager(DataStore datastore, string keyname, DocumentManager documentmanager) {
      var datastream = new MemoryStream();
      documentmanager.View.SaveLayoutToStream(datastream);

      var bytes = JsonConvert.SerializeObject(datastream.ToArray());
      datastore.StoreFormSettings(keyname, "DocumentManager", bytes);

      datastream.Dispose();
    }

    private static void LoadDocumentmanager(DataStore datastore, string keyname, DocumentManager documentmanager) {
      var bytes = datastore.LoadFormSettings(keyname, "DocumentManager");
      if (bytes == null) {
        return;
      }

      var datastream = new MemoryStream(JsonConvert.DeserializeObject<byte[]>(bytes));
      documentmanager.View.RestoreLayoutFromStream(datastream);

      datastream.Dispose();
    }


    /// <summary>
    /// Walks control.Controls depth-first. A control that is not a split container is recursed
    /// into, then checked against the layout types below. A split container is not recursed
    /// generically: its splitter value is stored first, and then Panel1 and Panel2 are walked.
    /// </summary>
    private static void SaveControls(DataStore datastore, string keyname, Control control) {
      foreach (Control c in control.Controls) {
        if (c != null && c is not SplitContainer && c is not SplitContainerControl) {
          SaveControls(datastore, keyname, c);
        }

        if (c is SplitContainer sc) {
          // The splitter distance is stored as decimal text, so 250 becomes "250". A null Name
          // falls back to the empty string as the entry name.
          datastore.StoreFormSettings(keyname, sc.Name ?? "", sc.SplitterDistance.ToString());

          SaveControls(datastore, keyname, sc.Panel1);
          SaveControls(datastore, keyname, sc.Panel2);
        }

        if (c is SplitContainerControl scc) {
          datastore.StoreFormSettings(keyname, scc.Name ?? "", scc.SplitterPosition.ToString());

          SaveControls(datastore, keyname, scc.Panel1);
          SaveControls(datastore, keyname, scc.Panel2);
        }

        if (c is GridControl gc) {
          // Each view in the grid's ViewCollection is stored under the view's own Name, not under
          // the grid's Name.
          foreach (ColumnView cv in gc.ViewCollection) {
            var datastream = new MemoryStream();
            cv.SaveLayoutToStream(datastream);

            var bytes = JsonConvert.SerializeObject(datastream.ToArray());
            datastore.StoreFormSettings(keyname, cv.Name ?? "", bytes);

            datastream.Dispose();
          }
        }

        if (c is PivotGridControl pgc) {
          var datastream = new MemoryStream();
          pgc.SaveLayoutToStream(datastream);

          var bytes = JsonConvert.SerializeObject(datastream.ToArray());
          datastore.StoreFormSettings(keyname, pgc.Name ?? "", bytes);

          datastream.Dispose();
        }

        if (c is TreeList tl) {
          var datastream = new MemoryStream();
          tl.SaveLayoutToStream(datastream);

          var bytes = JsonConvert.SerializeObject(datastream.ToArray());
          datastore.StoreFormSettings(keyname, tl.Name ?? "", bytes);

          datastream.Dispose();
        }
      }
    }

    /// <summary>
    /// Visits controls in the same order as SaveControls, so each entry name meets the control it
    /// was written for.
    /// </summary>
    private static void LoadControls(DataStore datastore, string keyname, Control control) {
      foreach (Control c in control.Controls) {
        if (c != null && c is not SplitContainer && c is not SplitContainerControl) {
          LoadControls(datastore, keyname, c);
        }

        if (c is SplitContainer sc) {
          string value = datastore.LoadFormSettings(keyname, sc.Name ?? "");
          // This continue skips the rest of the split container, including the walk of Panel1 and
          // Panel2. Controls inside a split container with no stored value are therefore not
          // restored.
          if (value == null) {
            continue;
          }

          // Parses the stored text, so "250" becomes 250. Text that is not a number throws
          // FormatException, which ends the whole load.
          int distance = Convert.ToInt32(value);
          sc.SplitterDistance = distance;

          LoadControls(datastore, keyname, sc.Panel1);
          LoadControls(datastore, keyname, sc.Panel2);
        }

        if (c is SplitContainerControl scc) {
          string value = datastore.LoadFormSettings(keyname, scc.Name ?? "");
          if (value == null) {
            continue;
          }

          int position = Convert.ToInt32(value);
          scc.SplitterPosition = position;

          LoadControls(datastore, keyname, scc.Panel1);
          LoadControls(datastore, keyname, scc.Panel2);
        }

        if (c is GridControl gc) {
          foreach (ColumnView cv in gc.ViewCollection) {
            string value = datastore.LoadFormSettings(keyname, cv.Name ?? "");
            // Here continue only skips this view, and the loop goes on with the grid's next view.
            if (value == null) {
              continue;
            }

            var datastream = new MemoryStream(JsonConvert.DeserializeObject<byte[]>(value));
            cv.RestoreLayoutFromStream(datastream);

            datastream.Dispose();
          }
        }

        // A missing pivot or tree list entry continues the outer loop, which moves on to the next
        // sibling control.
        if (c is PivotGridControl pgc) {
          string value = datastore.LoadFormSettings(keyname, pgc.Name ?? "");
          if (value == null) {
            continue;
          }

          var datastream = new MemoryStream(JsonConvert.DeserializeObject<byte[]>(value));
          pgc.RestoreLayoutFromStream(datastream);

          datastream.Dispose();
        }

        if (c is TreeList tl) {
          string value = datastore.LoadFormSettings(keyname, tl.Name ?? "");
          if (value == null) {
            continue;
          }

          // The stream is rebuilt from the Base64 text exactly as in LoadDockmanager, and it is
          // disposed once the tree list has read it.
          var datastream = new MemoryStream(JsonConvert.DeserializeObject<byte[]>(value));
          tl.RestoreLayoutFromStream(datastream);

          datastream.Dispose();
        }
      }
    }
  }
}
