/*
 * Declares a local COM interop view of the Windows Script Host shortcut object, used to read a
 * shortcut's file path, set its description and target, and write it with Save. Calls go through
 * fixed vtable slots, so the declaration order, including the gap placeholders, must match the COM
 * interface exactly. Property setters change only the object in memory, so Save has to come last.
 */
namespace IWshRuntimeLibrary {
    
    
    /// <summary>
    /// With ComImport and this GUID, TypeIdentifier makes the runtime treat this interface as
    /// equivalent to any declaration with the same GUID, so no interop assembly has to ship
    /// alongside.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
    [System.Reflection.DefaultMemberAttribute("FullName")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface IWshShortcut {
        
        /// <summary>
        /// DispId 0 is the IDispatch default member, which matches the DefaultMember attribute;
        /// only a getter is declared, so the path is read-only here.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0)]
        string FullName {
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// The gaps stand for the members this code does not call (Arguments; Hotkey, IconLocation,
        /// RelativePath; WindowStyle, WorkingDirectory, Load), so each declared member keeps its
        /// vtable slot.
        /// </summary>
        void _VtblGap1_2();
        
        [System.Runtime.InteropServices.DispIdAttribute(1001)]
        string Description {
            [System.Runtime.InteropServices.DispIdAttribute(1001)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1001)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// The runtime reads the number after the last underscore as the count of vtable slots to
        /// skip, here five, which puts TargetPath at its real slot.
        /// </summary>
        void _VtblGap2_5();
        
        [System.Runtime.InteropServices.DispIdAttribute(1005)]
        string TargetPath {
            [System.Runtime.InteropServices.DispIdAttribute(1005)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1005)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        void _VtblGap3_5();
        
        /// <summary>
        /// Writes the shortcut to the path that FullName reports; if it is never called, the values
        /// set before it are lost.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2001)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Save();
    }
}
