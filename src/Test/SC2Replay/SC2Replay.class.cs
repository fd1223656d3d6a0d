using System.Runtime.Serialization;
using System.ComponentModel;
using System.Diagnostics;
using PHP.Core;
using PHP.Core.Reflection;

public partial class SC2Replay : PHP.Core.PhpObject
{
    /// <summary>
    /// Each private property here reads or writes one PHP instance field through its
    /// PhpSmartReference, using the field's PHP name and the shared class descriptor; the getter
    /// converts the stored value with TryObjectToClass&lt;object&gt;, and the strictness result in
    /// __s is ignored.
    /// </summary>
    private object realTeamSize
    {
        // DebuggerHidden keeps the debugger from stepping into these accessors, so stepping passes
        // straight through a field read or write.
        [DebuggerHidden]
		get { ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(PHP.Core.Operators.GetObjectFieldDirect(this, realTeamSizeField, "realTeamSize", classTypeDesc, false), out __s); }
        // The setter passes the incoming CLR value through ClrObject.WrapDynamic before storing
        // it, so plain .NET objects assigned here reach the PHP field in the same form the
        // PHP-facing wrappers use.
        [DebuggerHidden]
		set { PHP.Core.Operators.SetObjectFieldDirect(ClrObject.WrapDynamic(value), this, realTeamSizeField, "realTeamSize", classTypeDesc); }
    }
    /// <summary>
    /// Same read and write pattern as realTeamSize, bound to gamePublicField.
    /// </summary>
    private object gamePublic
    {
        [DebuggerHidden]
		get { ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(PHP.Core.Operators.GetObjectFieldDirect(this, gamePublicField, "gamePublic", classTypeDesc, false), out __s); }
        [DebuggerHidden]
		set { PHP.Core.Operators.SetObjectFieldDirect(ClrObject.WrapDynamic(value), this, gamePublicField, "gamePublic", classTypeDesc); }
    }
    private object realm
    {
        [DebuggerHidden]
		get { ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(PHP.Core.Operators.GetObjectFieldDirect(this, realmField, "realm", classTypeDesc, false), out __s); }
        [DebuggerHidden]
		set { PHP.Core.Operators.SetObjectFieldDirect(ClrObject.WrapDynamic(value), this, realmField, "realm", classTypeDesc); }
    }
    private object version
    {
        [DebuggerHidden]
		get { ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(PHP.Core.Operators.GetObjectFieldDirect(this, versionField, "version", classTypeDesc, false), out __s); }
        [DebuggerHidden]
		set { PHP.Core.Operators.SetObjectFieldDirect(ClrObject.WrapDynamic(value), this, versionField, "version", classTypeDesc); }
    }
    private object build
    {
        [DebuggerHidden]
		get { ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(PHP.Core.Operators.GetObjectFieldDirect(this, buildField, "build", classTypeDesc, false), out __s); }
        [DebuggerHidden]
		set { PHP.Core.Operators.SetObjectFieldDirect(ClrObject.WrapDynamic(value), this, buildField, "build", classTypeDesc); }
    }
    /// <summary>
    /// Same pattern as the other accessors, bound to eventsField; events is also the name of a
    /// by-ref argument to parse0x01XBEvent, but that argument is a separate local value.
    /// </summary>
    private object events
    {
        [DebuggerHidden]
		get { ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(PHP.Core.Operators.GetObjectFieldDirect(this, eventsField, "events", classTypeDesc, false), out __s); }
        [DebuggerHidden]
		set { PHP.Core.Operators.SetObjectFieldDirect(ClrObject.WrapDynamic(value), this, eventsField, "events", classTypeDesc); }
    }
    /// <summary>
    /// The C# name is debugValue while the PHP field name passed through is "debug", because a C#
    /// class cannot hold a property and a method (debug) under the same name.
    /// </summary>
    private object debugValue
    {
        [DebuggerHidden]
		get { ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(PHP.Core.Operators.GetObjectFieldDirect(this, debugField, "debug", classTypeDesc, false), out __s); }
        [DebuggerHidden]
		set { PHP.Core.Operators.SetObjectFieldDirect(ClrObject.WrapDynamic(value), this, debugField, "debug", classTypeDesc); }
    }
    private object debugNewline
    {
        [DebuggerHidden]
		get { ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(PHP.Core.Operators.GetObjectFieldDirect(this, debugNewlineField, "debugNewline", classTypeDesc, false), out __s); }
        [DebuggerHidden]
		set { PHP.Core.Operators.SetObjectFieldDirect(ClrObject.WrapDynamic(value), this, debugNewlineField, "debugNewline", classTypeDesc); }
    }
    private object messages
    {
        [DebuggerHidden]
		get { ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(PHP.Core.Operators.GetObjectFieldDirect(this, messagesField, "messages", classTypeDesc, false), out __s); }
        [DebuggerHidden]
		set { PHP.Core.Operators.SetObjectFieldDirect(ClrObject.WrapDynamic(value), this, messagesField, "messages", classTypeDesc); }
    }
    private object winnerKnown
    {
        [DebuggerHidden]
		get { ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(PHP.Core.Operators.GetObjectFieldDirect(this, winnerKnownField, "winnerKnown", classTypeDesc, false), out __s); }
        [DebuggerHidden]
		set { PHP.Core.Operators.SetObjectFieldDirect(ClrObject.WrapDynamic(value), this, winnerKnownField, "winnerKnown", classTypeDesc); }
    }
    private object unitsDict
    {
        [DebuggerHidden]
		get { ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(PHP.Core.Operators.GetObjectFieldDirect(this, unitsDictField, "unitsDict", classTypeDesc, false), out __s); }
        [DebuggerHidden]
		set { PHP.Core.Operators.SetObjectFieldDirect(ClrObject.WrapDynamic(value), this, unitsDictField, "unitsDict", classTypeDesc); }
    }
    private object mapHash
    {
        [DebuggerHidden]
		get { ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(PHP.Core.Operators.GetObjectFieldDirect(this, mapHashField, "mapHash", classTypeDesc, false), out __s); }
        [DebuggerHidden]
		set { PHP.Core.Operators.SetObjectFieldDirect(ClrObject.WrapDynamic(value), this, mapHashField, "mapHash", classTypeDesc); }
    }
    private object gameCtime
    {
        [DebuggerHidden]
		get { ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(PHP.Core.Operators.GetObjectFieldDirect(this, gameCtimeField, "gameCtime", classTypeDesc, false), out __s); }
        [DebuggerHidden]
		set { PHP.Core.Operators.SetObjectFieldDirect(ClrObject.WrapDynamic(value), this, gameCtimeField, "gameCtime", classTypeDesc); }
    }
    private object gameFiletime
    {
        [DebuggerHidden]
		get { ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(PHP.Core.Operators.GetObjectFieldDirect(this, gameFiletimeField, "gameFiletime", classTypeDesc, false), out __s); }
        [DebuggerHidden]
		set { PHP.Core.Operators.SetObjectFieldDirect(ClrObject.WrapDynamic(value), this, gameFiletimeField, "gameFiletime", classTypeDesc); }
    }
    private object recorderId
    {
        [DebuggerHidden]
		get { ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(PHP.Core.Operators.GetObjectFieldDirect(this, recorderIdField, "recorderId", classTypeDesc, false), out __s); }
        [DebuggerHidden]
		set { PHP.Core.Operators.SetObjectFieldDirect(ClrObject.WrapDynamic(value), this, recorderIdField, "recorderId", classTypeDesc); }
    }
    /// <summary>
    /// The static constructor builds classTypeDesc once per process; every field accessor and the
    /// instance constructor rely on it being set before use.
    /// </summary>
    static SC2Replay()
    {
        classTypeDesc = PhpTypeDesc.Create(typeof(SC2Replay).TypeHandle);
    }

	/// <summary>
	/// EditorBrowsable Never hides this member from IntelliSense, though it stays public so the
	/// constructors can call it.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public static void __InitializeStaticFields(ScriptContext context)
    {
        // Static tables are rebuilt once per ScriptContext: a repeat call with the same context
        // returns at once, while a different context replaces staticsInitializedContext and
        // rebuilds all three tables.
        if (context == staticsInitializedContext) return;
            staticsInitializedContext = context;
            // The two sizes given here match the five integer keys and one string key stored just
            // below.
            PhpArray TMP240 = new PhpArray(5, 1);
            // The empty-string key maps to "Unknown", so a lookup with "" yields a readable label
            // instead of a missing entry.
            TMP240.SetArrayItemExact("", "Unknown", 757602046);
            // Game speed indices run 0 through 4, so a value of 2 resolves to "Normal".
            TMP240.SetArrayItem(0, "Slower");
            TMP240.SetArrayItem(1, "Slow");
            TMP240.SetArrayItem(2, "Normal");
            TMP240.SetArrayItem(3, "Fast");
            TMP240.SetArrayItem(4, "Faster");
        // The finished array is wrapped in a PhpSmartReference and stored as the gameSpeeds
        // static, replacing whatever the previous context had left there.
        gameSpeeds = new PhpSmartReference(TMP240);
            // Difficulty table: six integer keys 0 through 5 plus the "" key, matching the sizes
            // given to the constructor.
            PhpArray TMP241 = new PhpArray(6, 1);
            TMP241.SetArrayItemExact("", "Unknown", 757602046);
            TMP241.SetArrayItem(0, "Very easy");
            TMP241.SetArrayItem(1, "Easy");
            TMP241.SetArrayItem(2, "Medium");
            TMP241.SetArrayItem(3, "Hard");
            TMP241.SetArrayItem(4, "Very Hard");
            TMP241.SetArrayItem(5, "Insane");
        difficultyLevels = new PhpSmartReference(TMP241);
            // Color table holds keys 1 through 15 and the "" key; there is no key 0, so index 0
            // finds no color entry.
            PhpArray TMP242 = new PhpArray(15, 1);
            TMP242.SetArrayItemExact("", "Unknown", 757602046);
            TMP242.SetArrayItem(1, "Red");
            TMP242.SetArrayItem(2, "Blue");
            TMP242.SetArrayItem(3, "Teal");
            TMP242.SetArrayItem(4, "Purple");
            TMP242.SetArrayItem(5, "Yellow");
            TMP242.SetArrayItem(6, "Orange");
            TMP242.SetArrayItem(7, "Green");
            TMP242.SetArrayItem(8, "Light Pink");
            TMP242.SetArrayItem(9, "Violet");
            TMP242.SetArrayItem(10, "Light Gray");
            TMP242.SetArrayItem(11, "Dark Green");
            TMP242.SetArrayItem(12, "Brown");
            TMP242.SetArrayItem(13, "Light Green");
            TMP242.SetArrayItem(14, "Dark Grey");
            TMP242.SetArrayItem(15, "Pink");
        // playerColors is the last of the three statics written, so all three exist once this
        // method has run for a context.
        playerColors = new PhpSmartReference(TMP242);
    }

    /// <summary>
    /// The constructor records classTypeDesc only when the runtime type is exactly SC2Replay, so a
    /// subclass keeps the descriptor its own constructor sets.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public SC2Replay(ScriptContext context, bool newInstance) : base (context, newInstance)
    {
        if (GetType() == typeof(SC2Replay))
        {
			this.typeDesc = classTypeDesc;
        }
        // Instance fields are created before the statics so that each field reference exists
        // before any later code reads it.
        InitializeInstanceFields(context);
        __InitializeStaticFields(context);
    }
    
	/// <summary>
	/// This overload runs the same setup through this(context, true) and then calls the PHP-level
	/// __construct with the context's stack, so an object built this way has been constructed on
	/// the PHP side as well.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public SC2Replay(ScriptContext context, DTypeDesc caller) : this(context, true) { __construct(this, context.Stack); }
    
	/// <summary>
	/// The deserialization constructor has no ScriptContext argument, so it initializes the statics
	/// against ScriptContext.CurrentContext; it does not call InitializeInstanceFields.
	/// </summary>
	protected SC2Replay(SerializationInfo info, StreamingContext context)
		: base(info, context)
	{
		__InitializeStaticFields(ScriptContext.CurrentContext);
	}
	/// <summary>
	/// Every instance field gets its own fresh, empty PhpSmartReference, so no two SC2Replay
	/// objects share field storage.
	/// </summary>
	private void InitializeInstanceFields(ScriptContext context)
	{
		this.playersField = new PhpSmartReference();
		this.mapNameField = new PhpSmartReference();
		this.gameSpeedField = new PhpSmartReference();
		this.teamSizeField = new PhpSmartReference();
		this.gameLengthField = new PhpSmartReference();
		this.realTeamSizeField = new PhpSmartReference();
		this.gamePublicField = new PhpSmartReference();
		this.realmField = new PhpSmartReference();
		this.versionField = new PhpSmartReference();
		this.buildField = new PhpSmartReference();
		this.eventsField = new PhpSmartReference();
		this.debugField = new PhpSmartReference();
		this.debugNewlineField = new PhpSmartReference();
		this.messagesField = new PhpSmartReference();
		this.winnerKnownField = new PhpSmartReference();
		this.unitsDictField = new PhpSmartReference();
		this.mapHashField = new PhpSmartReference();
		this.gameCtimeField = new PhpSmartReference();
		this.gameFiletimeField = new PhpSmartReference();
		this.recorderIdField = new PhpSmartReference();
	}

	/// <summary>
	/// The public and private CLR methods from here on share one shape: wrap each argument with
	/// ClrObject.WrapDynamic, call the overload that takes ScriptContext.CurrentContext, and
	/// convert the result back with TryObjectToClass&lt;object&gt;.
	/// </summary>
	[DebuggerHidden]
	public object __construct() {ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(__construct(ScriptContext.CurrentContext), out __s);}
	/// <summary>
	/// parseReplay takes the file argument as a plain object and forwards it wrapped; any type
	/// checking happens in the ScriptContext overload.
	/// </summary>
	[DebuggerHidden]
	public object parseReplay(object mpqfile){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(parseReplay(ScriptContext.CurrentContext, ClrObject.WrapDynamic(mpqfile)), out __s);}
	/// <summary>
	/// debug is private, so outside callers can only affect debug output through setDebug and
	/// setDebugNewline.
	/// </summary>
	[DebuggerHidden]
	private object debug(object message){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(debug(ScriptContext.CurrentContext, ClrObject.WrapDynamic(message)), out __s);}
	[DebuggerHidden]
	public object setDebugNewline(object str){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(setDebugNewline(ScriptContext.CurrentContext, ClrObject.WrapDynamic(str)), out __s);}
	/// <summary>
	/// setDebug forwards num unchanged apart from wrapping; this wrapper applies no range or type
	/// check.
	/// </summary>
	[DebuggerHidden]
	public object setDebug(object num){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(setDebug(ScriptContext.CurrentContext, ClrObject.WrapDynamic(num)), out __s);}
	/// <summary>
	/// isWinnerKnown is the public path to the value held in winnerKnownField.
	/// </summary>
	[DebuggerHidden]
	public object isWinnerKnown(){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(isWinnerKnown(ScriptContext.CurrentContext), out __s);}
	[DebuggerHidden]
	public object getPlayers(){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(getPlayers(ScriptContext.CurrentContext), out __s);}
	[DebuggerHidden]
	public object getMapName(){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(getMapName(ScriptContext.CurrentContext), out __s);}
	[DebuggerHidden]
	public object getGameSpeed(){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(getGameSpeed(ScriptContext.CurrentContext), out __s);}
	[DebuggerHidden]
	public object getGameSpeedText(){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(getGameSpeedText(ScriptContext.CurrentContext), out __s);}
	[DebuggerHidden]
	public object getTeamSize(){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(getTeamSize(ScriptContext.CurrentContext), out __s);}
	[DebuggerHidden]
	public object getRealTeamSize(){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(getRealTeamSize(ScriptContext.CurrentContext), out __s);}
	[DebuggerHidden]
	public object getVersion(){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(getVersion(ScriptContext.CurrentContext), out __s);}
	[DebuggerHidden]
	public object getBuild(){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(getBuild(ScriptContext.CurrentContext), out __s);}
	[DebuggerHidden]
	public object getMessages(){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(getMessages(ScriptContext.CurrentContext), out __s);}
	[DebuggerHidden]
	public object getRealm(){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(getRealm(ScriptContext.CurrentContext), out __s);}
	[DebuggerHidden]
	public object getMapHash(){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(getMapHash(ScriptContext.CurrentContext), out __s);}
	/// <summary>
	/// isGamePublic pairs with the gamePublic field accessor above; the wrapper itself only
	/// forwards and converts.
	/// </summary>
	[DebuggerHidden]
	public object isGamePublic(){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(isGamePublic(ScriptContext.CurrentContext), out __s);}
	[DebuggerHidden]
	public object getCtime(){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(getCtime(ScriptContext.CurrentContext), out __s);}
	[DebuggerHidden]
	public object getFiletime(){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(getFiletime(ScriptContext.CurrentContext), out __s);}
	[DebuggerHidden]
	public object getRecorder(){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(getRecorder(ScriptContext.CurrentContext), out __s);}
	/// <summary>
	/// getFormattedGameLength and getFormattedSecs both go through the context overloads; the
	/// formatting rules live there, not in these wrappers.
	/// </summary>
	[DebuggerHidden]
	public object getFormattedGameLength(){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(getFormattedGameLength(ScriptContext.CurrentContext), out __s);}
	/// <summary>
	/// secs is wrapped like any other argument, so callers can pass any CLR numeric or string value
	/// and leave conversion to the PHP-side method.
	/// </summary>
	[DebuggerHidden]
	public object getFormattedSecs(object secs){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(getFormattedSecs(ScriptContext.CurrentContext, ClrObject.WrapDynamic(secs)), out __s);}
	[DebuggerHidden]
	public object getUnits(){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(getUnits(ScriptContext.CurrentContext), out __s);}
	[DebuggerHidden]
	public object getEvents(){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(getEvents(ScriptContext.CurrentContext), out __s);}
	[DebuggerHidden]
	public object getGameLength(){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(getGameLength(ScriptContext.CurrentContext), out __s);}
	[DebuggerHidden]
	public object parseInitDataFile(object @string){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(parseInitDataFile(ScriptContext.CurrentContext, ClrObject.WrapDynamic(@string)), out __s);}
	[DebuggerHidden]
	public object parseDetailsFile(object @string){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(parseDetailsFile(ScriptContext.CurrentContext, ClrObject.WrapDynamic(@string)), out __s);}
	/// <summary>
	/// parseAttributesFile is private while parseInitDataFile and parseDetailsFile are public, so
	/// external callers cannot reach this parser directly.
	/// </summary>
	[DebuggerHidden]
	private object parseAttributesFile(object @string){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(parseAttributesFile(ScriptContext.CurrentContext, ClrObject.WrapDynamic(@string)), out __s);}
	/// <summary>
	/// numByte is passed by ref so the PHP method can update it as a read position and the caller
	/// sees the new value afterward.
	/// </summary>
	[DebuggerHidden]
	private object readUnitTypeID(object @string, ref object numByte)
	{
		ConvertToClr.ConversionStrictness __s;
		// numByte is copied into a new PhpReference because the PHP-side method takes a reference
		// object rather than a C# ref argument.
		PhpReference numByteRef = new PhpReference(ClrObject.WrapDynamic(numByte));
		// The call receives numByteRef itself, so changes the callee makes to its value stay
		// visible here after it returns.
		object result = readUnitTypeID(ScriptContext.CurrentContext, ClrObject.WrapDynamic(@string), numByteRef);
		// The updated value is copied back into the caller's ref variable only after the call
		// returns; if the call throws, numByte keeps its old value.
		numByte = ConvertToClr.TryObjectToClass<object>(numByteRef.value, out __s);
		return ConvertToClr.TryObjectToClass<object>(result, out __s);
	}

	/// <summary>
	/// readUnitAbility takes only the input string, with no ref position, so unlike readUnitTypeID
	/// it gives the caller no read offset back.
	/// </summary>
	[DebuggerHidden]
	private object readUnitAbility(object @string){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(readUnitAbility(ScriptContext.CurrentContext, ClrObject.WrapDynamic(@string)), out __s);}
	/// <summary>
	/// getActualPlayers is a separate public method from getPlayers, each forwarding to its own
	/// ScriptContext overload.
	/// </summary>
	[DebuggerHidden]
	public object getActualPlayers(){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(getActualPlayers(ScriptContext.CurrentContext), out __s);}
	[DebuggerHidden]
	private object parseChatLog(object @string){ConvertToClr.ConversionStrictness __s; return ConvertToClr.TryObjectToClass<object>(parseChatLog(ScriptContext.CurrentContext, ClrObject.WrapDynamic(@string)), out __s);}
	[DebuggerHidden]
	private object parse0x01XBEvent(ref object @string, object playerId, object time, ref object numByte, ref object events)
	{
		ConvertToClr.ConversionStrictness __s;
		// Each by-ref argument gets its own PhpReference holding the wrapped current value, and
		// that reference is what the PHP method writes through.
		PhpReference stringRef = new PhpReference(ClrObject.WrapDynamic(@string));
		PhpReference numByteRef = new PhpReference(ClrObject.WrapDynamic(numByte));
		PhpReference eventsRef = new PhpReference(ClrObject.WrapDynamic(events));
		// playerId and time are wrapped directly rather than placed in references, so changes the
		// callee makes to them are not passed back.
		object result = parse0x01XBEvent(ScriptContext.CurrentContext, stringRef, ClrObject.WrapDynamic(playerId), ClrObject.WrapDynamic(time), numByteRef, eventsRef);
		// The three values are copied back in order after the call; an exception from the call
		// skips all three copies, leaving the caller's variables as they were.
		@string = ConvertToClr.TryObjectToClass<object>(stringRef.value, out __s);
		numByte = ConvertToClr.TryObjectToClass<object>(numByteRef.value, out __s);
		events = ConvertToClr.TryObjectToClass<object>(eventsRef.value, out __s);
		// The return value is converted last and separately from the ref values, so the caller
		// gets both the result and the updated arguments.
		return ConvertToClr.TryObjectToClass<object>(result, out __s);
	}
}
