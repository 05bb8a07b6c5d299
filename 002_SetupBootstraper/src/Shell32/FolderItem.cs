/*
 * Declares a minimal local COM view of a Shell32 folder item, exposing its name and its link
 * object. The interface is matched to the COM type by GUID, and member order fixes which vtable
 * slot each call uses.
 */
namespace Shell32 {
    
    
    [System.Runtime.InteropServices.GuidAttribute("FAC32C80-CBE4-11CE-8350-444553540000")]
    [System.Reflection.DefaultMemberAttribute("Name")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface FolderItem {
        
        /// <summary>
        /// DispId 0 makes Name the default member, which agrees with the DefaultMember attribute on
        /// the interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0)]
        string Name {
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [param: System.Runtime.InteropServices.In()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// The getter is marshaled as an IDispatch pointer and typed as object, so the caller has
        /// to cast the result or bind to it late.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610743813)]
        object GetLink {
            [System.Runtime.InteropServices.DispIdAttribute(1610743813)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
    }
}
