// Stand-in for the DevExpress grid, written from this library's callers (src/).
// Namespaces that src/ only imports. A referenced assembly publishes a namespace only through
// a type in it, so each holds one internal, empty marker class and nothing public.
namespace DevExpress.Utils.Menu { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Blending { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.ColumnFilter { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Views.Layout { internal static class NamespaceMarker { } }
namespace DevExpress.XtraGrid.Views.BandedGrid { internal static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.DXErrorProvider { internal static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.ColumnFilter { internal static class NamespaceMarker { } }
