// Stand-in namespaces for outside libraries; see README.md.
namespace DevExpress.Mvvm { }
