/*
 * Connects managed code to a native C++ data library. It declares the native entry points for
 * channel, event, command, limit-setting and type-info objects, runs the module's load and unload
 * sequence, and supplies the pointer-level helpers that native vectors need. Loading goes through
 * LoadNativeModule, which increments dj inside a constrained region; on failure it undoes that
 * increment and rethrows using the message kept in a GCHandle slot by SetErrorMessage and
 * GetErrorMessage. Unloading goes through OnAppDomainUnload, which is guarded so it runs once, and
 * per-thread setup nests through EnsureThreadState and DecrementInitDepth. Native callback clients
 * hold a GCHandle at byte offset 4, which the Forward methods use to reach the managed requester,
 * and the vector helpers read layouts whose first, last and end pointers sit at byte offsets 12,
 * 16 and 20.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using Siguard = Siemens.Energy.Siguard;
using Ssi = Siemens.Energy.Siguard.Base.SSI;
using Pcl = Siemens.Energy.Siguard.Base.Pcl;
using EventManager = Siemens.Energy.Siguard.EventManager;
using Wrapper = Siemens.Energy.Siguard.UI.SSIManagedWrapper;

[SuppressUnmanagedCodeSecurity]
internal unsafe partial class Module1
{
    /// <summary>
    /// FixedAddressValueType keeps each of these static fields at one address for the life of the
    /// application domain, so native code can hold pointers to them. OnAppDomainUnload swaps this
    /// guard from 0 to 1 atomically so its body runs at most once until ResetUnloadGuard sets it
    /// back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int UnloadGuard;
    /// <summary>
    /// Each b.Progress.State field here is only put back to Uninitialized by its matching Reset
    /// method.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress.State CrState;
    [FixedAddressValueType]
    internal static bool UnloadPending;
    [FixedAddressValueType]
    internal static b.Progress.State CwState;
    /// <summary>
    /// OnAppDomainUnload does nothing while this is 0; ResetUnloadHookFlag clears it.
    /// </summary>
    [FixedAddressValueType]
    internal static int UnloadHookRegistered;
    [FixedAddressValueType]
    internal static b.Progress.State DbState;
    [FixedAddressValueType]
    internal static b.Progress.State DeState;
    /// <summary>
    /// Number of entry slots in the app-domain exit list; _initatexit_app_domain sets it to 32,
    /// which is 128 allocated bytes divided by 4-byte entries.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;
    /// <summary>
    /// Holds an encoded pointer, so it must go through _decode_pointer before being used as an
    /// address; begin equal to end means the list holds no entries.
    /// </summary>
    [FixedAddressValueType]
    internal static delegate*<void>* __onexitbegin_app_domain;
    [FixedAddressValueType]
    internal static delegate*<void>* __onexitend_app_domain;
    /// <summary>
    /// Raw IntPtr form of a GCHandle; GetThreadStateObject rebuilds the handle from it, and
    /// EnsureThreadState clears it before calling jo.
    /// </summary>
    [FixedAddressValueType]
    internal static void* ThreadStateHandle;
    /// <summary>
    /// Nesting count for thread state: EnsureThreadState raises it and DecrementInitDepth lowers
    /// it, calling jq when it reaches zero.
    /// </summary>
    [FixedAddressValueType]
    internal static int InitDepth;

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal static extern void* _getFiberPtrId();

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.Cdecl)]
    internal static extern void _amsg_exit(int code);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal static extern void __security_init_cookie();

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.StdCall)]
    internal static extern void Sleep(uint milliseconds);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.Cdecl)]
    internal static extern void ThrowModuleLoadException(
        string message, Exception innerException);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.Cdecl)]
    internal static extern void ThrowModuleLoadException(string message);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.Cdecl)]
    internal static extern void InvokeNativeHook();

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.Cdecl)]
    internal static extern void ThrowModuleLoadHandlerException(Exception previousException, Exception nestedException);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.Cdecl)]
    internal static extern void RegisterModuleUninitializer(EventHandler handler);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.Cdecl)]
    internal static extern void _cexit();

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.Cdecl)]
    internal static extern void terminate();

    /// <summary>
    /// ThisCall imports take the native object as their first argument. The string constructors
    /// write into the caller's target storage and return that same target pointer.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern std.NativeValue28* ConstructString(std.NativeValue28* target, std.NativeValue28* source);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern void DestroyString(std.NativeValue28* target);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern sbyte* GetCString(std.NativeValue28* source);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.Cdecl)]
    internal static extern void* @new(uint size);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.Cdecl)]
    internal static extern void delete(void* block);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.Cdecl)]
    internal static extern void FreeNativeBlock(void* block);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern std.exception* ConstructException(std.exception* target, std.exception* source);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern void DestroyException(std.exception* target);

    /// <summary>
    /// A pointer passed through _encode_pointer is not a usable address until _decode_pointer has
    /// reversed it.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.Cdecl)]
    internal static extern void* _encode_pointer(void* pointer);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.Cdecl)]
    internal static extern void* _decode_pointer(void* pointer);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.Cdecl)]
    internal static extern void* _encoded_null();

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.Cdecl)]
    internal static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* pointers);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern Ssi.CChannelDataCallBack* ConstructChannelDataCallBack(Ssi.CChannelDataCallBack* callBack);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern void DestroyChannelDataCallBack(Ssi.CChannelDataCallBack* callBack);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern uint GetChannelNumber(Ssi.CChannel* channel);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern long GetChannelInt64A(Ssi.CChannel* channel);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern long GetChannelInt64B(Ssi.CChannel* channel);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern Ssi.CChannel.EType GetChannelType(Ssi.CChannel* channel);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern std.NativeValue28* ConstructString(std.NativeValue28* target, sbyte* text);

    /// <summary>
    /// These imports give access to the native C++ exception machinery: registering, filtering,
    /// rethrow detection and throwing of native exception objects.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.Cdecl)]
    internal static extern int __CxxQueryExceptionSize();

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.Cdecl)]
    internal static extern int __CxxDetectRethrow(void* exceptionPointers);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.StdCall)]
    internal static extern void _CxxThrowException(void* exceptionObject, _s__ThrowInfo* throwInfo);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.Cdecl)]
    internal static extern void __CxxUnregisterExceptionObject(void* storage, int rethrow);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.Cdecl)]
    internal static extern int __CxxExceptionFilter(void* exceptionPointers, void* type, int adjectives, void* buildObject);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.Cdecl)]
    internal static extern void _invalid_parameter_noinfo();

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern Ssi.CChanneldata* CChanneldata(Ssi.CChanneldata* data, uint* id);

    /// <summary>
    /// Two overloads: this one takes buffers of ids and types, the next takes one id and one type.
    /// Both take a start and end time and a request number, and both return a uint.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern uint Initialize(Ssi.CChanneldata* data, std.UIntBuffer* ids, std.IntBuffer* types, long startTime, long endTime, uint requestNumber);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern uint Initialize(Ssi.CChanneldata* data, uint id, int type, long startTime, long endTime, uint requestNumber);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern uint Finalize(Ssi.CChanneldata* data, uint requestNumber);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern uint AddData(Ssi.CChanneldata* data, long first, long second, long third, uint requestNumber);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern void ResetIndex(Ssi.CChanneldata* data);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern void Clear(Ssi.CChanneldata* data);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern void Setup(Ssi.CChanneldata* data, Ssi.CChannelDataCallBack* callBack);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.Cdecl)]
    internal static extern int __CxxRegisterExceptionObject(void* exceptionPointers, void* storage);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern std.exception* ConstructException(std.exception* target, sbyte** message);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern std.exception* ConstructException(std.exception* target);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern sbyte* what(std.exception* source);

    /// <summary>
    /// Uses the CRT contract: it copies count bytes even when the ranges overlap, and fails when
    /// destinationSize is smaller than count. Every caller here passes the same byte count for
    /// both.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.Cdecl)]
    internal static extern int memmove_s(void* destination, uint destinationSize, void* source, uint count);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern long GetTime(EventManager.CEvent* item);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern std.NativeValue28* NodeName(EventManager.CEvent* item);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern EventManager.EIncidenceKey Incidence(EventManager.CEvent* item);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern EventManager.ETransition Transition(EventManager.CEvent* item);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern Siguard.EElementType ElementType(EventManager.CEvent* item);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern uint Severity(EventManager.CEvent* item);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern std.NativeValue28* Message(EventManager.CEvent* item);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern Ssi.CEventDataCallBack* CEventDataCallBack(Ssi.CEventDataCallBack* callBack);

    /// <summary>
    /// Returns a native instance selected through the id pointer; DeleteEventData is its matching
    /// release call, and the command-data pair below follows the same pattern.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.Cdecl)]
    internal static extern Ssi.CEventdata* EventDataInstance(uint* id);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.Cdecl)]
    internal static extern void DeleteEventData();

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern void Clear(Ssi.CChannelAnalog* channel);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal static extern void* GetEnergizedComponent(Ssi.CChannelAnalog* channel, uint flags);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern void Clear(Ssi.CChannelDigital* channel);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal static extern void* GetEnergizedComponent(Ssi.CChannelDigital* channel, uint flags);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern void Clear(Ssi.CChannelPhasor* channel);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    internal static extern void* GetEnergizedComponent(Ssi.CChannelPhasor* channel, uint flags);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern void Delete(Pcl.TypeInfo* info);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern Pcl.TypeInfo* CopyTypeInfo(Pcl.TypeInfo* target, Pcl.TypeInfo* source);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern Ssi.CChannelDigital* Set(Ssi.CChannelDigital* channel, uint id, long time);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern int Get(Ssi.CChannelDigital* channel, long time);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern int Set(Ssi.CChannelDigital* channel, long time, [MarshalAs(UnmanagedType.U1)] bool value, long quality);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern int Set(Ssi.CChannelDigital* channel, Ssi.CChannel.pdpData* data, Ssi.CChannel.EValueType valueType);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern int Get(Ssi.CChannelDigital* channel, Ssi.CChannel.pdpData* data, Ssi.CChannel.EValueType valueType);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern Ssi.CChannelAnalog* Set(Ssi.CChannelAnalog* channel, uint id, long time, float value, long quality);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern int Get(Ssi.CChannelAnalog* channel, long time);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern int Set(Ssi.CChannelAnalog* channel, long time, float value, long quality);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern int Set(Ssi.CChannelAnalog* channel, Ssi.CChannel.pdpData* data, Ssi.CChannel.EValueType valueType);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern int Get(Ssi.CChannelAnalog* channel, Ssi.CChannel.pdpData* data, Ssi.CChannel.EValueType valueType);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern Ssi.CChannelPhasor* Set(Ssi.CChannelPhasor* channel, uint id, long time, float magnitude, float angle, long quality);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern int Get(Ssi.CChannelPhasor* channel, long time);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern int Set(Ssi.CChannelPhasor* channel, Ssi.CChannel.pdpData* data, Ssi.CChannel.EValueType valueType);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern int Get(Ssi.CChannelPhasor* channel, Ssi.CChannel.pdpData* data, Ssi.CChannel.EValueType valueType);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern Pcl.TYPES Data_Type_Identifier(Pcl.TypeInfo* info);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern Pcl.UNITS Value_Unit(Pcl.TypeInfo* info);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern std.NativeValue28* Default_Unit(Pcl.TypeInfo* info);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern Pcl.Function.ID Id(Pcl.Function* function);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern std.NativeValue28* Name(Pcl.Function* function);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern std.TypeInfoVector* Create(Pcl.Function* function);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern Ssi.CChannel* GetChannel(Pcl.Function* function, std.ChannelVector* channels, float value);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern Ssi.CLimitSettings* CLimitSettings(Ssi.CLimitSettings* settings);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern void Delete(Ssi.CLimitSettings* settings);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern void Clear(Ssi.CLimitSettings* settings, uint index);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern void SetValue(Ssi.CLimitSettings* settings, Ssi.ELimit limit, [MarshalAs(UnmanagedType.U1)] bool enabled, float value);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern Ssi.CCommandDataCallBack* CCommandDataCallBack(Ssi.CCommandDataCallBack* callBack);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern std.NativeValue28* ConstructString(std.NativeValue28* target);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern std.NativeValue28* AssignString(std.NativeValue28* target, std.NativeValue28* source);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern std.NativeValue28* AssignString(std.NativeValue28* target, sbyte* text);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.Cdecl)]
    internal static extern Ssi.CCommandData* CommandDataInstance(uint* id);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.Cdecl)]
    internal static extern void DeleteCommandData();

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.Cdecl)]
    internal static extern uint FunctionID(Siguard.EElementType elementType, std.NativeValue28* first, std.NativeValue28* second, uint index);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern Pcl.Function* Lookup(Pcl.Repository* repository, Pcl.Function.ID id);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern std.FunctionList* find(Pcl.Repository* repository, std.FunctionList* result);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern std.FunctionList* begin(Pcl.Repository* repository, std.FunctionList* result);

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.Cdecl)]
    internal static extern Pcl.Repository* Instance();

    [DllImport("", EntryPoint = "", SetLastError = true,
        CallingConvention=CallingConvention.ThisCall)]
    internal static extern std.NativeValue28* Function(Pcl.Function* function);

    /// <summary>
    /// Decides from the native startup reason fields whether native initialization may run.
    /// Example: dllmain reason 1 with vcclrit reason uint.MaxValue fails every test and returns
    /// false, while dllmain reason 2 returns true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool CanRunNativeInit()
    {
        // uint.MaxValue in the dllmain reason is taken as "no reason recorded", and initialization
        // is allowed.
        if (__native_dllmain_reason == uint.MaxValue)
            return true;
        if (__native_vcclrit_reason != uint.MaxValue)
            return true;
        return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
    }

    /// <summary>
    /// Ignores the cookie and returns 0 in every case; the KeepAlive call only boxes a constant.
    /// </summary>
    internal static int NoOpCookieCallback(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldRunExitHandlers()
    {
        // True in two cases: hy() holds while dg is clear, or hz() holds while di is clear and
        // native startup is still in the uninitialized state.
        return (hy() && !dg) || (hz() && !di && __native_startup_state == __enative_startup_state.__uninitialized);
    }

    internal static void ResetUnloadHookFlag()
    {
        // These reset helpers each put one unload or progress field back to its starting value so
        // a later load can begin clean.
        UnloadHookRegistered = 0;
    }

    internal static void ResetUnloadGuard()
    {
        UnloadGuard = 0;
    }

    internal static void ResetUnloadPending()
    {
        UnloadPending = false;
    }

    internal static void ResetDbState()
    {
        DbState = b.Progress.State.Uninitialized;
    }

    internal static void ResetCwState()
    {
        CwState = b.Progress.State.Uninitialized;
    }

    internal static void ResetDeState()
    {
        DeState = b.Progress.State.Uninitialized;
    }

    internal static void ResetCrState()
    {
        CrState = b.Progress.State.Uninitialized;
    }

    /// <summary>
    /// Stores a message specific to default-domain initialization in the error slot before calling
    /// ib, so a failure raised after this point reports that message.
    /// </summary>
    internal static void ReportDefaultDomainLoadFailure(b.LanguageSupport* languageSupport)
    {
        // The LanguageSupport block is treated as a GCHandleSlot, so AllocLanguageSupport must
        // already have placed a handle in its first word.
        SetErrorMessage((GCHandleSlot*)languageSupport, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        ib();
    }

    [DebuggerStepThrough]
    internal static void ReportUnloadRegistrationFailure(b.LanguageSupport* languageSupport)
    {
        // The message is set before registration, so it is the one in the slot if
        // RegisterModuleUninitializer throws.
        SetErrorMessage((GCHandleSlot*)languageSupport, "The C++ module failed to load during registration for the unload events.\n");
        // Registers OnAppDomainUnload as the handler to run when the module is torn down.
        RegisterModuleUninitializer(new EventHandler(OnAppDomainUnload));
    }

    internal static void RunAppExitCallback()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs the exit callback, then clears dg. If dm is set it also runs _cexit, returns native
    /// startup to uninitialized and clears dm. Finally it clears di and returns 0.
    /// </summary>
    internal static int RunExitCallbacks(void* cookie)
    {
        _exit_callback();
        dg = false;
        if (dm)
        {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            dm = false;
        }
        di = false;
        return 0;
    }

    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void OnAppDomainUnload(object source, EventArgs arguments)
    {
        // Two conditions must hold: the hook flag must be set, and this call must be the one that
        // swaps UnloadGuard from 0 to 1. Concurrent or repeated unload events therefore skip the
        // body.
        if (UnloadHookRegistered != 0 && Interlocked.Exchange(ref UnloadGuard, 1) == 0)
        {
            // The decrement happens before the exit callback, so the last-user decision rests on
            // the count as it stood at entry.
            bool lastUser = Interlocked.Decrement(ref dj) == 0;
            _app_exit_callback();
            // iv runs only when this unload brought dj to zero, so earlier users leave shared
            // teardown to the last one.
            if (lastUser)
                iv();
        }
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    internal static void ReleaseAfterFailure(b.LanguageSupport* languageSupport, Exception innerException)
    {
        // Undoes the dj increment made by LoadNativeModule, using the same last-user test as
        // OnAppDomainUnload. If that cleanup throws, both the load failure and the cleanup failure
        // go to ThrowModuleLoadHandlerException.
        try
        {
            bool lastUser = Interlocked.Decrement(ref dj) == 0;
            RunAppExitCallback();
            if (lastUser)
                iv();
        }
        catch (Exception nestedException)
        {
            ThrowModuleLoadHandlerException(innerException, nestedException);
        }
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    internal static void LoadNativeModule(b.LanguageSupport* languageSupport)
    {
        // Records whether dj was incremented, so the catch block undoes the increment only when it
        // really happened.
        bool counted = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            // A generic message is set first; later SetErrorMessage calls can replace it with a
            // more specific one before a failure.
            SetErrorMessage((GCHandleSlot*)languageSupport, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            // The empty try with work in finally, inside a prepared constrained region, makes the
            // increment and the counted flag run together without interruption by an asynchronous
            // abort.
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref dj);
                counted = true;
            }
            // ir does the actual module initialization; any exception it throws reaches the catch
            // below.
            ir(languageSupport);
        }
        catch (Exception exception)
        {
            // Releases the count before wrapping the exception, so a failed load does not leave dj
            // raised.
            if (counted)
                ReleaseAfterFailure(languageSupport, exception);
            // Rethrows using whatever message is in the slot at this point, with the original
            // exception as the inner exception.
            ThrowModuleLoadException(GetErrorMessage((GCHandleSlot*)languageSupport), exception);
        }
    }

    /// <summary>
    /// Gives a LanguageSupport block its error slot by storing a fresh GCHandle in its first word.
    /// This must happen before any SetErrorMessage or GetErrorMessage on it, and
    /// ReleaseGCHandleSlot is its matching release.
    /// </summary>
    internal static b.LanguageSupport* AllocLanguageSupport(b.LanguageSupport* languageSupport)
    {
        AllocGCHandleSlot((GCHandleSlot*)languageSupport);
        return languageSupport;
    }

    internal static void ReleaseGCHandleSlot(b.LanguageSupport* languageSupport)
    {
        FreeGCHandleSlot((GCHandleSlot*)languageSupport);
    }

    /// <summary>
    /// Allocates a handle whose target is null and writes its IntPtr into the slot's first word;
    /// GetErrorMessage returns null until a message is set.
    /// </summary>
    [DebuggerStepThrough]
    internal static GCHandleSlot* AllocGCHandleSlot(GCHandleSlot* slot)
    {
        *(IntPtr*)slot = (IntPtr)GCHandle.Alloc(null);
        return slot;
    }

    [DebuggerStepThrough]
    internal static void FreeGCHandleSlot(GCHandleSlot* slot)
    {
        // Frees the handle and then zeroes the slot so the stale value is not reused as a live
        // handle.
        GCHandle handle = (GCHandle)(*(IntPtr*)slot);
        handle.Free();
        *(IntPtr*)slot = IntPtr.Zero;
    }

    [DebuggerStepThrough]
    internal static GCHandleSlot* SetErrorMessage(GCHandleSlot* slot, string message)
    {
        // Only replaces the handle's target, so repeated calls keep the most recent message and
        // allocate no new handle.
        GCHandle handle = (GCHandle)(*(IntPtr*)slot);
        handle.Target = message;
        return slot;
    }

    internal static string GetErrorMessage(GCHandleSlot* slot)
    {
        GCHandle handle = (GCHandle)(*(IntPtr*)slot);
        // The target is cast to string, so a slot never given a message yields null.
        return (string)handle.Target;
    }

    /// <summary>
    /// Reads the string object stored 12 bytes into the logic_error and returns its C string
    /// pointer, so the result lives only as long as that error object.
    /// </summary>
    internal static sbyte* GetLogicErrorWhat(std.logic_error* error)
    {
        return GetCString((std.NativeValue28*)((byte*)error + 12));
    }

    [DebuggerStepThrough]
    internal static ValueType GetThreadStateObject()
    {
        // Rebuilds the GCHandle from its raw pointer and returns it boxed; a null pointer means no
        // handle exists, and null is returned.
        if (ThreadStateHandle != null)
            return GCHandle.FromIntPtr(new IntPtr(ThreadStateHandle));
        return null;
    }

    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasThreadState()
    {
        return jp() != null;
    }

    [DebuggerStepThrough]
    internal static void EnsureThreadState()
    {
        // The first call on a thread creates the state object, hands it to jo and resets the depth
        // to 0; the increment below then brings it to 1.
        if (!HasThreadState())
        {
            object state = new object();
            ThreadStateHandle = null;
            jo(state);
            InitDepth = 0;
        }
        // Every call increases the depth, so each EnsureThreadState needs one DecrementInitDepth.
        // Example: two ensures give 2, and jq runs only on the second decrement.
        InitDepth = InitDepth + 1;
    }

    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnsureThreadState()
    {
        // The depth is raised even when no state results, so the result only reports whether state
        // exists afterwards.
        EnsureThreadState();
        return HasThreadState();
    }

    [DebuggerStepThrough]
    internal static void DecrementInitDepth()
    {
        // When the depth returns to zero, jq runs once. Decrementing past a matched pair would
        // drive the depth negative and skip jq.
        InitDepth = InitDepth - 1;
        if (InitDepth == 0)
            jq();
    }

    [DebuggerStepThrough]
    internal static int _initatexit_m()
    {
        // Returns 1 only when thread state is available and the exit list was set up, and 0
        // otherwise.
        int result = 0;
        if (TryEnsureThreadState())
        {
            // 128 bytes hold 32 four-byte entries, which matches the size of 32 stored in ek.
            // Begin and end start equal, so the list is empty.
            IntPtr block = Marshal.AllocHGlobal(128);
            el = (delegate*<void>*)_encode_pointer(block.ToPointer());
            em = el;
            ek = 32u;
            result = 1;
        }
        return result;
    }

    [DebuggerStepThrough]
    internal static int _initatexit_app_domain()
    {
        // Same setup as _initatexit_m, but for the app-domain exit list fields; it returns 1
        // whether or not the list was allocated.
        if (TryEnsureThreadState())
        {
            IntPtr block = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(block.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
        }
        return 1;
    }

    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        // The handle is taken from the module that defines b.ThisModule, so tokens resolve against
        // this assembly's metadata.
        return typeof(b.ThisModule).Module.ModuleHandle;
    }

    [DebuggerStepThrough]
    internal static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
    {
        // The pointer value is read as a metadata method token in this module, resolved to a
        // method handle, and its native entry address is returned. Example: a value of 0x06000010
        // is resolved as that method token.
        ModuleHandle module = GetThisModuleHandle();
        RuntimeMethodHandle method = module.ResolveMethodHandle((int)(void*)methodToken);
        IntPtr pointer = method.GetFunctionPointer();
        return (delegate*<void*>)pointer.ToPointer();
    }

    /// <summary>
    /// The two-argument form has an empty body and frees nothing; ConstructTypeInfoAt calls it when
    /// a copy fails.
    /// </summary>
    internal static void delete(void* pointer, void* place)
    {
    }

    internal static void ForwardChannelReceive(Wrapper.UnmanagedCallBackClient* client, std.ChannelVector* pChannelVector)
    {
        // The client stores a GCHandle's IntPtr 4 bytes into its layout. The target must be a
        // ManagedChannelDataRequester, or the cast throws InvalidCastException.
        GCHandle handle = (GCHandle)(*(IntPtr*)((byte*)client + 4));
        ((Wrapper.ManagedChannelDataRequester)handle.Target).OnReceive(pChannelVector);
    }

    internal static void ForwardResponseMessage(Wrapper.UnmanagedCallBackClient* client, int pStatus, uint p_ReqNum, uint p_ErrorCode)
    {
        // Only the status and request number reach OnResponseMessage; p_ErrorCode is received but
        // not passed on.
        GCHandle handle = (GCHandle)(*(IntPtr*)((byte*)client + 4));
        ((Wrapper.ManagedChannelDataRequester)handle.Target).OnResponseMessage(pStatus, p_ReqNum);
    }

    internal static uint ToUInt32Checked(long Value)
    {
        // Convert.ToUInt32 throws OverflowException outside 0 through 4294967295. Example: -1
        // throws, while 4294967295 converts unchanged.
        return Convert.ToUInt32(Value);
    }

    [DebuggerStepThrough]
    internal static void FreeManagedHandle(GcHandleHolder* holder)
    {
        // Frees the handle and zeroes the holder. Building a GCHandle from the zeroed value and
        // freeing it again would throw InvalidOperationException.
        GCHandle handle = (GCHandle)(*(IntPtr*)holder);
        handle.Free();
        *(IntPtr*)holder = IntPtr.Zero;
    }

    internal static void DeleteAmBuffer(std.AmBuffer* buffer)
    {
        // The buffer's first word is its storage pointer; only that block is released, and nothing
        // is run on its elements.
        delete(*(void**)buffer);
    }

    internal static void DeleteAqBuffer(std.AqBuffer* buffer)
    {
        delete(*(void**)buffer);
    }

    internal static uint* UninitFillUIntRange(std.UIntBuffer* buffer, uint* _Ptr, uint _Count, uint* _Val)
    {
        // Writes the value read through _Val into each of _Count slots starting at _Ptr and
        // returns the position just past the last one. A count of 0 writes nothing and returns
        // _Ptr.
        uint* current = _Ptr;
        for (uint remaining = _Count; remaining > 0u; remaining--)
        {
            *current = *_Val;
            current++;
        }
        return _Ptr + _Count;
    }

    internal static int* UninitFillIntRange(std.IntBuffer* buffer, int* _Ptr, uint _Count, int* _Val)
    {
        int* current = _Ptr;
        for (uint remaining = _Count; remaining > 0u; remaining--)
        {
            *current = *_Val;
            current++;
        }
        return _Ptr + _Count;
    }

    internal static void DeallocUIntBuffer(std.NativeRecord64A* buffer, uint* _Ptr, uint count)
    {
        // Releases the block at _Ptr through delete; the count argument does not affect how much
        // is freed.
        delete(_Ptr);
    }

    internal static void DeallocIntBuffer(std.NativeRecord64B* buffer, int* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    internal static uint* CopyUIntRange(std.UIntBuffer* buffer, uint* _First, uint* _Last, uint* _Ptr)
    {
        // The element count is the pointer difference, and the byte count is 4 per element.
        // Example: 3 elements give 12 bytes, and the result is _Ptr + 3.
        uint count = (uint)(_Last - _First);
        uint bytes = count * 4u;
        if (count > 0u)
            memmove_s(_Ptr, bytes, _First, bytes);
        return _Ptr + count;
    }

    internal static uint* MoveUIntRangeBackward(uint* _First, uint* _Last, uint* _Dest)
    {
        // Places the range so that it ends at _Dest and returns its new start. Example: 3 elements
        // with _Dest at slot 10 land in slots 7 to 9, and slot 7 is returned. memmove_s keeps
        // overlapping ranges correct.
        int count = (int)(_Last - _First);
        uint* start = _Dest - count;
        if (count > 0)
            memmove_s(start, (uint)(count * 4), _First, (uint)(count * 4));
        return start;
    }

    internal static int* CopyIntRange(std.IntBuffer* buffer, int* _First, int* _Last, int* _Ptr)
    {
        // Same copy as CopyUIntRange, but for int elements.
        uint count = (uint)(_Last - _First);
        uint bytes = count * 4u;
        if (count > 0u)
            memmove_s(_Ptr, bytes, _First, bytes);
        return _Ptr + count;
    }

    internal static int* MoveIntRangeBackward(int* _First, int* _Last, int* _Dest)
    {
        // Same backward placement as MoveUIntRangeBackward, but for int elements.
        int count = (int)(_Last - _First);
        int* start = _Dest - count;
        if (count > 0)
            memmove_s(start, (uint)(count * 4), _First, (uint)(count * 4));
        return start;
    }

    internal static void ForwardEventList(Wrapper.NativeEventBackClient* client, std.EventList* p_EventList, uint p_ReqNum)
    {
        // The client holds a GCHandle 4 bytes into its layout whose target must be a
        // ManagedEventRequester. The request number is passed before the event list.
        GCHandle handle = (GCHandle)(*(IntPtr*)((byte*)client + 4));
        ((Wrapper.ManagedEventRequester)handle.Target).OnReceiveEvent(p_ReqNum, p_EventList);
    }

    internal static void ForwardEventStatus(Wrapper.NativeEventBackClient* client, int p_Status, uint p_ReqNum, uint p_ErrorCode)
    {
        // Forwards the status and request number; p_ErrorCode is not passed to Status.
        GCHandle handle = (GCHandle)(*(IntPtr*)((byte*)client + 4));
        ((Wrapper.ManagedEventRequester)handle.Target).Status(p_Status, p_ReqNum);
    }

    [DebuggerStepThrough]
    internal static void FreeEventClientHandle(GcHandleWrapper* wrapper)
    {
        // Frees the event client's handle and zeroes the slot, like FreeManagedHandle.
        GCHandle handle = (GCHandle)(*(IntPtr*)wrapper);
        handle.Free();
        *(IntPtr*)wrapper = IntPtr.Zero;
    }

    internal static std.TypeInfoRangeView* ViewTypeInfoRangeFront(std.TypeInfoVector* vector, std.TypeInfoRangeView* view)
    {
        // Builds a view at the vector's first element. The view's first word is cleared before the
        // order check, then filled with the vector's first word, and the element pointer goes at
        // view offset 4.
        Pcl.TypeInfo* first = *(Pcl.TypeInfo**)((byte*)vector + 12);
        *(void**)view = null;
        // A first pointer above the last pointer breaks the vector's ordering rule, and
        // _invalid_parameter_noinfo is called before the view is filled.
        if (!(first <= *(Pcl.TypeInfo**)((byte*)vector + 16)))
            _invalid_parameter_noinfo();
        *(void**)view = *(void**)vector;
        *(Pcl.TypeInfo**)((byte*)view + 4) = first;
        return view;
    }

    internal static std.TypeInfoRangeView* ViewTypeInfoRangeBack(std.TypeInfoVector* vector, std.TypeInfoRangeView* view)
    {
        // Mirror of the front view: the view holds the vector's last pointer, which points one
        // past the final element.
        Pcl.TypeInfo* last = *(Pcl.TypeInfo**)((byte*)vector + 16);
        *(void**)view = null;
        if (!(*(Pcl.TypeInfo**)((byte*)vector + 12) <= last))
            _invalid_parameter_noinfo();
        *(void**)view = *(void**)vector;
        *(Pcl.TypeInfo**)((byte*)view + 4) = last;
        return view;
    }

    internal static std.ChannelVector* AssignChannelVector(std.ChannelVector* vector, std.ChannelVector* _Right)
    {
        // Self-assignment skips all work. Otherwise one of four cases applies, based on the source
        // count and this vector's size and capacity.
        if (vector != _Right)
        {
            Ssi.CChannel** rightFirst = *(Ssi.CChannel***)((byte*)_Right + 12);
            Ssi.CChannel** rightLast = *(Ssi.CChannel***)((byte*)_Right + 16);
            int count = (int)(rightLast - rightFirst);
            // An empty source leaves the work to lt on this vector.
            if (count == 0)
            {
                lt(vector);
            }
            else
            {
                Ssi.CChannel** first = *(Ssi.CChannel***)((byte*)vector + 12);
                int size = (int)(*(Ssi.CChannel***)((byte*)vector + 16) - first);
                // The source fits in the current size: the front is overwritten and last is pulled
                // back. Example: size 5 and source 3 leave last at first + 3.
                if ((uint)count <= (uint)size)
                {
                    MoveChannelRangeForward(rightFirst, rightLast, first);
                    *(Ssi.CChannel***)((byte*)vector + 16) = first + count;
                }
                else
                {
                    // Capacity is end minus first, and it is 0 when there is no buffer. Example:
                    // size 2, capacity 8 and source 5 copy 2 elements over the old ones and append
                    // 3, so last = first + 5.
                    int capacity = first == null ? 0 : (int)(*(Ssi.CChannel***)((byte*)vector + 20) - first);
                    if ((uint)count <= (uint)capacity)
                    {
                        Ssi.CChannel** middle = rightFirst + size;
                        MoveChannelRangeForward(rightFirst, middle, first);
                        *(Ssi.CChannel***)((byte*)vector + 16) = CopyChannelRange(vector, middle, rightLast, *(Ssi.CChannel***)((byte*)vector + 16));
                    }
                    else
                    {
                        // More room is needed: the old block is freed first. ReserveChannelVector
                        // then nulls all three pointers before allocating exactly count slots, and
                        // the whole source is copied in.
                        if (first != null)
                            delete(first);
                        if (ReserveChannelVector(vector, (uint)count))
                            *(Ssi.CChannel***)((byte*)vector + 16) = CopyChannelRange(vector, rightFirst, rightLast, *(Ssi.CChannel***)((byte*)vector + 12));
                    }
                }
            }
        }
        // Returns this vector so calls can be chained, as with assignment.
        return vector;
    }

    internal static void DeleteBhBuffer(std.BhBuffer* buffer)
    {
        // Releases only the storage block stored in the buffer's first word.
        delete(*(void**)buffer);
    }

    internal static void DeleteBlBuffer(std.BlBuffer* buffer)
    {
        delete(*(void**)buffer);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ReserveTypeInfoVector(std.TypeInfoVector* vector, uint _Capacity)
    {
        *(void**)((byte*)vector + 12) = null;
        *(void**)((byte*)vector + 16) = null;
        *(void**)((byte*)vector + 20) = null;
        // All three pointers are nulled first, so a zero request leaves an empty vector and
        // returns false.
        if (_Capacity == 0u)
            return false;
        // 119304647 is the largest count whose size in 36-byte elements still fits in 32 bits
        // (119304647 × 36 = 4294967292); larger requests go to mg.
        if (119304647u < _Capacity)
            mg();
        // mh is given the allocator at offset 8; first and last both start at the new block, and
        // end lies capacity × 36 bytes further on. Example: capacity 4 puts end 144 bytes past
        // first.
        Pcl.TypeInfo* buffer = mh((std.NativeRecord64C*)((byte*)vector + 8), _Capacity);
        *(Pcl.TypeInfo**)((byte*)vector + 12) = buffer;
        *(Pcl.TypeInfo**)((byte*)vector + 16) = buffer;
        *(Pcl.TypeInfo**)((byte*)vector + 20) = (Pcl.TypeInfo*)((byte*)buffer + _Capacity * 36u);
        return true;
    }

    internal static void ClearTypeInfoVector(std.TypeInfoVector* vector)
    {
        // Runs Delete on each element from first up to last, stepping 36 bytes, then frees the
        // block and nulls all three pointers. An empty vector with a null first only has its
        // pointers nulled.
        Pcl.TypeInfo* first = *(Pcl.TypeInfo**)((byte*)vector + 12);
        if (first != null)
        {
            Pcl.TypeInfo* last = *(Pcl.TypeInfo**)((byte*)vector + 16);
            for (Pcl.TypeInfo* item = first; item != last; item = (Pcl.TypeInfo*)((byte*)item + 36))
                Delete(item);
            delete(first);
        }
        *(void**)((byte*)vector + 12) = null;
        *(void**)((byte*)vector + 16) = null;
        *(void**)((byte*)vector + 20) = null;
    }

    internal static std.ChannelRangeView* ViewChannelVectorFront(std.ChannelVector* vector, std.ChannelRangeView* view)
    {
        // Front view over the channel pointer vector, built the same way as the type-info view.
        Ssi.CChannel** first = *(Ssi.CChannel***)((byte*)vector + 12);
        *(void**)view = null;
        if (!(first <= *(Ssi.CChannel***)((byte*)vector + 16)))
            _invalid_parameter_noinfo();
        *(void**)view = *(void**)vector;
        *(Ssi.CChannel***)((byte*)view + 4) = first;
        return view;
    }

    internal static std.ChannelRangeView* ViewChannelVectorBack(std.ChannelVector* vector, std.ChannelRangeView* view)
    {
        // Back view over the channel pointer vector, holding the last pointer.
        Ssi.CChannel** last = *(Ssi.CChannel***)((byte*)vector + 16);
        *(void**)view = null;
        if (!(*(Ssi.CChannel***)((byte*)vector + 12) <= last))
            _invalid_parameter_noinfo();
        *(void**)view = *(void**)vector;
        *(Ssi.CChannel***)((byte*)view + 4) = last;
        return view;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ReserveChannelVector(std.ChannelVector* vector, uint _Capacity)
    {
        *(void**)((byte*)vector + 12) = null;
        *(void**)((byte*)vector + 16) = null;
        *(void**)((byte*)vector + 20) = null;
        // Same reset-then-allocate pattern as ReserveTypeInfoVector: a zero capacity returns false
        // and leaves all three pointers null.
        if (_Capacity == 0u)
            return false;
        // 1073741823 is 2^30 - 1, the largest count of 4-byte entries whose byte size stays below
        // 2^32; larger requests go to mj.
        if (1073741823u < _Capacity)
            mj();
        // mk is given the allocator at offset 8; end is capacity pointer slots past the start.
        Ssi.CChannel** buffer = mk((std.NativeRecord64D*)((byte*)vector + 8), _Capacity);
        *(Ssi.CChannel***)((byte*)vector + 12) = buffer;
        *(Ssi.CChannel***)((byte*)vector + 16) = buffer;
        *(Ssi.CChannel***)((byte*)vector + 20) = buffer + _Capacity;
        return true;
    }

    internal static void ClearChannelVector(std.ChannelVector* vector)
    {
        // The elements are raw CChannel pointers, so only the array block is freed, and the
        // channels they point to are left as they are.
        void* first = *(void**)((byte*)vector + 12);
        if (first != null)
            delete(first);
        *(void**)((byte*)vector + 12) = null;
        *(void**)((byte*)vector + 16) = null;
        *(void**)((byte*)vector + 20) = null;
    }

    internal static Ssi.CChannel** UninitFillChannelPtrs(std.ChannelVector* vector, Ssi.CChannel** _Ptr, uint _Count, Ssi.CChannel** _Val)
    {
        // Copies the channel pointer read through _Val into _Count consecutive slots; only the
        // pointer is copied, not the channel it refers to.
        Ssi.CChannel** current = _Ptr;
        for (uint remaining = _Count; remaining > 0u; remaining--)
        {
            *current = *_Val;
            current++;
        }
        return _Ptr + _Count;
    }

    internal static void DeleteChannelPtrBuffer(std.NativeRecord64D* buffer, Ssi.CChannel** _Ptr, uint count)
    {
        // Frees the pointer block itself; the count does not change what is released.
        delete(_Ptr);
    }

    internal static Ssi.CChannel** MoveChannelRangeForward(Ssi.CChannel** _First, Ssi.CChannel** _Last, Ssi.CChannel** _Dest)
    {
        // Copies the range to start at _Dest and returns the position past the copy. Example: with
        // 4-byte pointers, 3 entries move 12 bytes and the result is _Dest + 3.
        int count = (int)(_Last - _First);
        uint bytes = (uint)(count * sizeof(void*));
        if (count > 0)
            memmove_s(_Dest, bytes, _First, bytes);
        return _Dest + count;
    }

    internal static Ssi.CChannel** CopyChannelRange(std.ChannelVector* vector, Ssi.CChannel** _First, Ssi.CChannel** _Last, Ssi.CChannel** _Ptr)
    {
        // AssignChannelVector uses this to append after the current last or to fill a fresh
        // buffer, and it stores the returned pointer as the new last.
        uint count = (uint)(_Last - _First);
        uint bytes = count * (uint)sizeof(void*);
        if (count > 0u)
            memmove_s(_Ptr, bytes, _First, bytes);
        return _Ptr + count;
    }

    internal static Ssi.CChannel** CopyChannelRangeOut(std.ChannelVector* vector, Ssi.CChannel** _First, Ssi.CChannel** _Last, Ssi.CChannel** _Ptr)
    {
        // The same byte copy as CopyChannelRange, returning one past the copied block.
        uint count = (uint)(_Last - _First);
        uint bytes = count * (uint)sizeof(void*);
        if (count > 0u)
            memmove_s(_Ptr, bytes, _First, bytes);
        return _Ptr + count;
    }

    internal static Ssi.CChannel** MoveChannelRangeBackward(Ssi.CChannel** _First, Ssi.CChannel** _Last, Ssi.CChannel** _Dest)
    {
        // Places the pointer range so it ends at _Dest and returns its new start, which allows
        // shifting toward higher addresses within the same block.
        int count = (int)(_Last - _First);
        Ssi.CChannel** start = _Dest - count;
        uint bytes = (uint)(count * sizeof(void*));
        if (count > 0)
            memmove_s(start, bytes, _First, bytes);
        return start;
    }

    internal static void ConstructTypeInfoAt(std.NativeRecord64C* allocator, Pcl.TypeInfo* _Ptr, Pcl.TypeInfo* _Val)
    {
        // A null _Ptr skips the copy but still counts as constructed. If CopyTypeInfo throws, the
        // flag stays false and the two-argument delete runs before the exception continues.
        bool constructed = false;
        try
        {
            if (_Ptr != null)
                CopyTypeInfo(_Ptr, _Val);
            constructed = true;
        }
        finally
        {
            if (!constructed)
                delete(_Ptr, _Ptr);
        }
    }

    internal static void ForwardUniqueId(Wrapper.NativeCommandClient* client, uint p_Id, uint p_ReqNum)
    {
        // The client keeps a GCHandle 4 bytes into its layout whose target must be a
        // ManagedSSICommand; only the id is forwarded, not the request number.
        GCHandle handle = (GCHandle)(*(IntPtr*)((byte*)client + 4));
        ((Wrapper.ManagedSSICommand)handle.Target).OnUniqueId(p_Id);
    }

    internal static void ForwardPermanentList(Wrapper.NativeCommandClient* client, std.PermanentList* p_PermanentList, uint p_ReqNum)
    {
        // Passes the native permanent list pointer straight to OnReceive; the request number is
        // not forwarded.
        GCHandle handle = (GCHandle)(*(IntPtr*)((byte*)client + 4));
        ((Wrapper.ManagedSSICommand)handle.Target).OnReceive(p_PermanentList);
    }

    internal static void ForwardCommandStatus(Wrapper.NativeCommandClient* client, int p_Status, uint p_ReqNum, uint p_AddInfo)
    {
        // The request number and extra info are cast from uint to int; in an unchecked context,
        // values above int.MaxValue become negative.
        GCHandle handle = (GCHandle)(*(IntPtr*)((byte*)client + 4));
        ((Wrapper.ManagedSSICommand)handle.Target).OnResponseMessage(p_Status, (int)p_ReqNum, (int)p_AddInfo);
    }

    [DebuggerStepThrough]
    internal static void FreeCommandClientHandle(GcHandleSlot* slot)
    {
        // Frees the command client's handle and zeroes the slot so the freed value cannot be read
        // again as a live handle.
        GCHandle handle = (GCHandle)(*(IntPtr*)slot);
        handle.Free();
        *(IntPtr*)slot = IntPtr.Zero;
    }

    internal static void DeleteCcBuffer(std.CcBuffer* buffer)
    {
        // Releases the block whose pointer is stored in the buffer's first word.
        delete(*(void**)buffer);
    }

    internal static void DeleteCgBuffer(std.CgBuffer* buffer)
    {
        delete(*(void**)buffer);
    }

    internal static void DeleteOperandBuffer(std.NativeRecord64E* buffer, Ssi.TOperand* _Ptr, uint count)
    {
        delete(_Ptr);
    }

    internal static void ClearLimitSettingsVector(std.LimitSettingsVector* vector)
    {
        // Same shape as ClearTypeInfoVector: elements 36 bytes apart, from first to last, are
        // destroyed one by one before the block is freed and the pointers are nulled.
        Ssi.CLimitSettings* first = *(Ssi.CLimitSettings**)((byte*)vector + 12);
        if (first != null)
        {
            Ssi.CLimitSettings* last = *(Ssi.CLimitSettings**)((byte*)vector + 16);
            for (Ssi.CLimitSettings* item = first; item != last; item = (Ssi.CLimitSettings*)((byte*)item + 36))
                Delete(item);
            delete(first);
        }
        *(void**)((byte*)vector + 12) = null;
        *(void**)((byte*)vector + 16) = null;
        *(void**)((byte*)vector + 20) = null;
    }

    internal static void DestroyLimitSettingsRange(std.LimitSettingsVector* vector, Ssi.CLimitSettings* _First, Ssi.CLimitSettings* _Last)
    {
        // Destroys elements in the half-open range from _First to _Last without freeing their
        // storage, so the caller still owns the block.
        for (Ssi.CLimitSettings* item = _First; item != _Last; item = (Ssi.CLimitSettings*)((byte*)item + 36))
            Delete(item);
    }

    internal static void DeleteLimitSettingsBuffer(std.NativeRecord64F* buffer, Ssi.CLimitSettings* _Ptr, uint count)
    {
        // Frees the block at _Ptr; the elements must already have been destroyed, for example
        // through DestroyLimitSettingsRange.
        delete(_Ptr);
    }
}
