/*
 * Holds the map data messages: editor placement points, scene objects with their lighting and
 * skybox, waypoint graphs, group counts and chapter points, each keyed by a map id. Every class
 * follows the same cycle. WriteTo emits only the fields that differ from their default, in
 * ascending field-number order, and CalculateSize must predict that byte count exactly. MergeFrom
 * first clears every field and hands nested messages to MessagePool before it parses tags. Each
 * static Parser builds instances through MessagePool.Instance.Fetch, and container messages use
 * these parsers in their list codecs, so list elements come from the pool and go back to it when
 * their container is read again.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;
namespace ETModel {
   #region Messages

/// <summary>
/// An editor placement point with two ints (fields 1 and 2) and two optional MVector3 messages
/// (fields 3 and 4).
/// </summary>
public class EditorPointData : IMessage {

    private int pointType_;
    public int PointType {
        get { return pointType_; }
        set {
            pointType_ = value;
        }
    }
    private int groupId_;
    public int GroupId {
        get { return groupId_; }
        set {
            groupId_ = value;
        }
    }
    /// <summary>
    /// Null means the vector is absent; WriteTo and CalculateSize skip it, and MergeFrom puts it
    /// back to null before reading.
    /// </summary>
    private MVector3 position_;
    public MVector3 Position {
        get { return position_; }
        set {
            position_ = value;
        }
    }
    private MVector3 rotation_;
    public MVector3 Rotation {
        get { return rotation_; }
        set {
            rotation_ = value;
        }
    }

    /// <summary>
    /// Each raw tag is (field number &lt;&lt; 3) | wire type, so 8 is field 1 as a varint, 16 is
    /// field 2 as a varint, and 26 and 34 are fields 3 and 4 as length-prefixed messages. For
    /// example, PointType 5 with GroupId 0 and both vectors null writes just the two bytes 08 05.
    /// </summary>
    public void WriteTo(CodedOutputStream output) {
        if (PointType != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(PointType);
        }
        if (GroupId != 0) {
            output.WriteRawTag(16);
            output.WriteInt32(GroupId);
        }
        // Only null is skipped, so a non-null vector is written even when its own encoding is
        // empty; it then still costs the tag byte plus a zero length byte.
        if (position_ != null) {
            output.WriteRawTag(26);
            output.WriteMessage(Position);
        }
        if (rotation_ != null) {
            output.WriteRawTag(34);
            output.WriteMessage(Rotation);
        }
    }

    /// <summary>
    /// Mirrors WriteTo condition for condition, so the two must be changed together. The leading 1
    /// is the tag byte, which fits in one byte because every field number here is at most 15. With
    /// PointType 5 the result is 1 + 1 = 2. A negative int32 is sign-extended to a 10-byte varint,
    /// so PointType -1 alone adds 11.
    /// </summary>
    public int CalculateSize() {
        int size = 0;
        if (PointType != 0) {
            size += 1 + CodedOutputStream.ComputeInt32Size(PointType);
        }
        if (GroupId != 0) {
            size += 1 + CodedOutputStream.ComputeInt32Size(GroupId);
        }
        if (position_ != null) {
            size += 1 + CodedOutputStream.ComputeMessageSize(Position);
        }
        if (rotation_ != null) {
            size += 1 + CodedOutputStream.ComputeMessageSize(Rotation);
        }
        return size;
    }

    public static MessageParser<EditorPointData> Parser { get { return _parser; } }
    /// <summary>
    /// The factory asks MessagePool.Instance for an instance and casts it. Every message that is
    /// parsed through this Parser, including each list element read by EditorMapData's codec,
    /// therefore comes from the pool rather than from a plain constructor.
    /// </summary>
    private static readonly MessageParser<EditorPointData> _parser = new MessageParser<EditorPointData>(() => {  return (EditorPointData) MessagePool.Instance.Fetch(typeof(EditorPointData));   } );

    /// <summary>
    /// All fields are reset first, so the result reflects only this input and not earlier content,
    /// and a field that is absent from the stream ends at its default. Each nested vector goes to
    /// Recycle before its reference is dropped; otherwise it would never be returned to the pool.
    /// </summary>
    public void MergeFrom(CodedInputStream input) {

        pointType_ = 0;
        groupId_ = 0;
        if(position_!=null){
        MessagePool.Instance.Recycle(position_);
        }
        position_ = null;
        if(rotation_!=null){
        MessagePool.Instance.Recycle(rotation_);
        }
        rotation_ = null;
        uint tag;
        // ReadTag returns 0 at the end of the input or the current length limit, which ends the
        // loop. Unknown tags fall to SkipLastField, so data that carries extra fields still
        // parses. If a scalar tag appears twice, the later value overwrites the earlier one.
        while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
                default:
                    input.SkipLastField();
                    break;
                case 8:
                {
                    PointType = input.ReadInt32();
                    break;
                }
                case 16:
                {
                    GroupId = input.ReadInt32();
                    break;
                }
                case 26:
                {
                    // After the reset above, the first field-3 record always finds null and
                    // creates a vector. A second field-3 record in the same input is read into
                    // that same instance and merges with it.
                    if (position_ == null) {
                        position_ = new MVector3();
                    }
                    input.ReadMessage(position_);
                    break;
                }
                case 34:
                {
                    if (rotation_ == null) {
                        rotation_ = new MVector3();
                    }
                    input.ReadMessage(rotation_);
                    break;
                }
            }
        }
    }

}

/// <summary>
/// A map id (field 1) plus a list of editor points (field 2).
/// </summary>
public class EditorMapData : IMessage {

    private int mapId_;
    public int MapId {
        get { return mapId_; }
        set {
            mapId_ = value;
        }
    }
    /// <summary>
    /// The tag 18 codec writes each point as its own field-2 record, tagged and length-prefixed,
    /// and reads each element with EditorPointData.Parser.
    /// </summary>
    private static readonly FieldCodec<EditorPointData> _repeated_mapData_codec
        = FieldCodec.ForMessage(18, EditorPointData.Parser);
    private RepeatedField<EditorPointData> mapData_ = new RepeatedField<EditorPointData>();
    public RepeatedField<EditorPointData> MapData {
        get { return mapData_; }
         set {mapData_ = value;}
    }

    public void WriteTo(CodedOutputStream output) {
        if (MapId != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(MapId);
        }
        // An empty list writes nothing. Otherwise each element produces one tag-18 record, in list
        // order.
        mapData_.WriteTo(output, _repeated_mapData_codec);
    }

    public int CalculateSize() {
        int size = 0;
        if (MapId != 0) {
            size += 1 + CodedOutputStream.ComputeInt32Size(MapId);
        }
        // The list size already includes each element's tag byte and length prefix, so no extra 1
        // is added here, unlike the scalar fields.
        size += mapData_.CalculateSize(_repeated_mapData_codec);
        return size;
    }

    public static MessageParser<EditorMapData> Parser { get { return _parser; } }
    private static readonly MessageParser<EditorMapData> _parser = new MessageParser<EditorMapData>(() => {  return (EditorMapData) MessagePool.Instance.Fetch(typeof(EditorMapData));   } );

    public void MergeFrom(CodedInputStream input) {

        mapId_ = 0;
        // Elements are recycled before Clear, because Clear drops the only references this message
        // holds to them.
        for(int i=0;i<mapData_.Count;++i){
        MessagePool.Instance.Recycle(mapData_[i]);
        }
        mapData_.Clear();
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
                default:
                    input.SkipLastField();
                    break;
                case 8:
                {
                    MapId = input.ReadInt32();
                    break;
                }
                case 18:
                {
                    // Each tag-18 record appends one element, so records accumulate in stream
                    // order rather than replacing each other.
                    mapData_.AddEntriesFrom(input, _repeated_mapData_codec);
                    break;
                }
            }
        }
    }

}

/// <summary>
/// A named resource placed in the scene: a string at field 1 and optional position, rotation and
/// scale vectors at fields 2 to 4.
/// </summary>
public class ScenePointData : IMessage {

    private string resourcename_ = "";
    public string Resourcename {
        get { return resourcename_; }
        set {
            // CheckNotNull throws ArgumentNullException on null, so this field never holds null,
            // and WriteTo and CalculateSize rely on that when they read Length.
            resourcename_ = ProtoPreconditions.CheckNotNull(value, "value");
        }
    }
    private MVector3 position_;
    public MVector3 Position {
        get { return position_; }
        set {
            position_ = value;
        }
    }
    private MVector3 rotation_;
    public MVector3 Rotation {
        get { return rotation_; }
        set {
            rotation_ = value;
        }
    }
    private MVector3 scale_;
    public MVector3 Scale {
        get { return scale_; }
        set {
            scale_ = value;
        }
    }

    public void WriteTo(CodedOutputStream output) {
        // An empty string is the default and is omitted. Tag 10 marks field 1 as length-delimited.
        if (Resourcename.Length != 0) {
            output.WriteRawTag(10);
            output.WriteString(Resourcename);
        }
        if (position_ != null) {
            output.WriteRawTag(18);
            output.WriteMessage(Position);
        }
        if (rotation_ != null) {
            output.WriteRawTag(26);
            output.WriteMessage(Rotation);
        }
        if (scale_ != null) {
            output.WriteRawTag(34);
            output.WriteMessage(Scale);
        }
    }

    public int CalculateSize() {
        int size = 0;
        if (Resourcename.Length != 0) {
            // ComputeStringSize counts the length prefix plus the UTF-8 bytes. A name of "tree"
            // gives 1 + (1 + 4) = 6 bytes.
            size += 1 + CodedOutputStream.ComputeStringSize(Resourcename);
        }
        if (position_ != null) {
            size += 1 + CodedOutputStream.ComputeMessageSize(Position);
        }
        if (rotation_ != null) {
            size += 1 + CodedOutputStream.ComputeMessageSize(Rotation);
        }
        if (scale_ != null) {
            size += 1 + CodedOutputStream.ComputeMessageSize(Scale);
        }
        return size;
    }

    public static MessageParser<ScenePointData> Parser { get { return _parser; } }
    private static readonly MessageParser<ScenePointData> _parser = new MessageParser<ScenePointData>(() => {  return (ScenePointData) MessagePool.Instance.Fetch(typeof(ScenePointData));   } );

    public void MergeFrom(CodedInputStream input) {

        // The reset writes the backing field directly. The setter's null check is not needed here
        // because "" is not null.
        resourcename_ = "";
        if(position_!=null){
        MessagePool.Instance.Recycle(position_);
        }
        position_ = null;
        if(rotation_!=null){
        MessagePool.Instance.Recycle(rotation_);
        }
        rotation_ = null;
        if(scale_!=null){
        MessagePool.Instance.Recycle(scale_);
        }
        scale_ = null;
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
                default:
                    input.SkipLastField();
                    break;
                case 10:
                {
                    // ReadString's result goes through the setter, so the non-null rule also holds
                    // for parsed data.
                    Resourcename = input.ReadString();
                    break;
                }
                case 18:
                {
                    if (position_ == null) {
                        position_ = new MVector3();
                    }
                    input.ReadMessage(position_);
                    break;
                }
                case 26:
                {
                    if (rotation_ == null) {
                        rotation_ = new MVector3();
                    }
                    input.ReadMessage(rotation_);
                    break;
                }
                case 34:
                {
                    if (scale_ == null) {
                        scale_ = new MVector3();
                    }
                    input.ReadMessage(scale_);
                    break;
                }
            }
        }
    }

}

/// <summary>
/// Three colours kept as strings at fields 1 to 3; nothing here parses or checks their format.
/// </summary>
public class EnvironmentLighting : IMessage {

    private string skyColor_ = "";
    public string SkyColor {
        get { return skyColor_; }
        set {
            skyColor_ = ProtoPreconditions.CheckNotNull(value, "value");
        }
    }
    private string equatorColor_ = "";
    public string EquatorColor {
        get { return equatorColor_; }
        set {
            equatorColor_ = ProtoPreconditions.CheckNotNull(value, "value");
        }
    }
    private string groundColor_ = "";
    public string GroundColor {
        get { return groundColor_; }
        set {
            groundColor_ = ProtoPreconditions.CheckNotNull(value, "value");
        }
    }

    /// <summary>
    /// Each colour is written only when it is non-empty, with tags 10, 18 and 26 for fields 1, 2
    /// and 3.
    /// </summary>
    public void WriteTo(CodedOutputStream output) {
        if (SkyColor.Length != 0) {
            output.WriteRawTag(10);
            output.WriteString(SkyColor);
        }
        if (EquatorColor.Length != 0) {
            output.WriteRawTag(18);
            output.WriteString(EquatorColor);
        }
        if (GroundColor.Length != 0) {
            output.WriteRawTag(26);
            output.WriteString(GroundColor);
        }
    }

    /// <summary>
    /// Each non-empty colour costs one tag byte plus its length-prefixed UTF-8 size. An empty
    /// colour costs nothing.
    /// </summary>
    public int CalculateSize() {
        int size = 0;
        if (SkyColor.Length != 0) {
            size += 1 + CodedOutputStream.ComputeStringSize(SkyColor);
        }
        if (EquatorColor.Length != 0) {
            size += 1 + CodedOutputStream.ComputeStringSize(EquatorColor);
        }
        if (GroundColor.Length != 0) {
            size += 1 + CodedOutputStream.ComputeStringSize(GroundColor);
        }
        return size;
    }

    public static MessageParser<EnvironmentLighting> Parser { get { return _parser; } }
    private static readonly MessageParser<EnvironmentLighting> _parser = new MessageParser<EnvironmentLighting>(() => {  return (EnvironmentLighting) MessagePool.Instance.Fetch(typeof(EnvironmentLighting));   } );

    public void MergeFrom(CodedInputStream input) {

        // Clearing to "" before the loop means that a colour missing from the input reads back as
        // empty, not as its previous value.
        skyColor_ = "";
        equatorColor_ = "";
        groundColor_ = "";
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
                default:
                    input.SkipLastField();
                    break;
                case 10:
                {
                    SkyColor = input.ReadString();
                    break;
                }
                case 18:
                {
                    EquatorColor = input.ReadString();
                    break;
                }
                case 26:
                {
                    GroundColor = input.ReadString();
                    break;
                }
            }
        }
    }

}

/// <summary>
/// A float at field 1 and an int at field 2.
/// </summary>
public class SkyBox : IMessage {

    private float rotateSpeed_;
    public float RotateSpeed {
        get { return rotateSpeed_; }
        set {
            rotateSpeed_ = value;
        }
    }
    private int index_;
    public int Index {
        get { return index_; }
        set {
            index_ = value;
        }
    }

    public void WriteTo(CodedOutputStream output) {
        // Tag 13 is field 1 with wire type 5, a fixed 32-bit value. Because -0.0F == 0F is true,
        // negative zero is treated as the default and not written, while NaN compares unequal to
        // 0F and is written.
        if (RotateSpeed != 0F) {
            output.WriteRawTag(13);
            output.WriteFloat(RotateSpeed);
        }
        if (Index != 0) {
            output.WriteRawTag(16);
            output.WriteInt32(Index);
        }
    }

    public int CalculateSize() {
        int size = 0;
        if (RotateSpeed != 0F) {
            // A float always takes four bytes, so any non-zero speed costs exactly 1 + 4 = 5
            // bytes; 1.5 and -1000 both give 5.
            size += 1 + 4;
        }
        if (Index != 0) {
            size += 1 + CodedOutputStream.ComputeInt32Size(Index);
        }
        return size;
    }

    public static MessageParser<SkyBox> Parser { get { return _parser; } }
    private static readonly MessageParser<SkyBox> _parser = new MessageParser<SkyBox>(() => {  return (SkyBox) MessagePool.Instance.Fetch(typeof(SkyBox));   } );

    public void MergeFrom(CodedInputStream input) {

        // Both fields go back to zero, so an input that holds only field 2 leaves RotateSpeed at
        // 0.
        rotateSpeed_ = 0F;
        index_ = 0;
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
                default:
                    input.SkipLastField();
                    break;
                case 13:
                {
                    RotateSpeed = input.ReadFloat();
                    break;
                }
                case 16:
                {
                    Index = input.ReadInt32();
                    break;
                }
            }
        }
    }

}

/// <summary>
/// A scene map: id (1), object list (2), lighting (3), skybox (4), a list of positions (5) and an
/// int (6).
/// </summary>
public class SceneMapData : IMessage {

    private int mapId_;
    public int MapId {
        get { return mapId_; }
        set {
            mapId_ = value;
        }
    }
    private static readonly FieldCodec<ScenePointData> _repeated_mapData_codec
        = FieldCodec.ForMessage(18, ScenePointData.Parser);
    private RepeatedField<ScenePointData> mapData_ = new RepeatedField<ScenePointData>();
    public RepeatedField<ScenePointData> MapData {
        get { return mapData_; }
         set {mapData_ = value;}
    }
    private EnvironmentLighting eLighting_;
    public EnvironmentLighting ELighting {
        get { return eLighting_; }
        set {
            eLighting_ = value;
        }
    }
    private SkyBox skybox_;
    public SkyBox Skybox {
        get { return skybox_; }
        set {
            skybox_ = value;
        }
    }
    /// <summary>
    /// Tag 42 is field 5, length-delimited. Each position is written as a separate tagged record
    /// parsed by MVector3.Parser.
    /// </summary>
    private static readonly FieldCodec<MVector3> _repeated_wayPointPosList_codec
        = FieldCodec.ForMessage(42, MVector3.Parser);
    private RepeatedField<MVector3> wayPointPosList_ = new RepeatedField<MVector3>();
    public RepeatedField<MVector3> WayPointPosList {
        get { return wayPointPosList_; }
         set {wayPointPosList_ = value;}
    }
    private int sideLength_;
    public int SideLength {
        get { return sideLength_; }
        set {
            sideLength_ = value;
        }
    }

    /// <summary>
    /// Fields go out in ascending number order, single and repeated fields interleaved. That keeps
    /// the output canonical, although MergeFrom accepts the tags in any order.
    /// </summary>
    public void WriteTo(CodedOutputStream output) {
        if (MapId != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(MapId);
        }
        mapData_.WriteTo(output, _repeated_mapData_codec);
        if (eLighting_ != null) {
            output.WriteRawTag(26);
            output.WriteMessage(ELighting);
        }
        if (skybox_ != null) {
            output.WriteRawTag(34);
            output.WriteMessage(Skybox);
        }
        wayPointPosList_.WriteTo(output, _repeated_wayPointPosList_codec);
        if (SideLength != 0) {
            // Tag 48 is field 6 as a varint.
            output.WriteRawTag(48);
            output.WriteInt32(SideLength);
        }
    }

    /// <summary>
    /// Each step matches the WriteTo step with the same field, including the skipping of defaults
    /// and nulls. Repeated fields add their own tag and length bytes.
    /// </summary>
    public int CalculateSize() {
        int size = 0;
        if (MapId != 0) {
            size += 1 + CodedOutputStream.ComputeInt32Size(MapId);
        }
        size += mapData_.CalculateSize(_repeated_mapData_codec);
        if (eLighting_ != null) {
            size += 1 + CodedOutputStream.ComputeMessageSize(ELighting);
        }
        if (skybox_ != null) {
            size += 1 + CodedOutputStream.ComputeMessageSize(Skybox);
        }
        size += wayPointPosList_.CalculateSize(_repeated_wayPointPosList_codec);
        if (SideLength != 0) {
            size += 1 + CodedOutputStream.ComputeInt32Size(SideLength);
        }
        return size;
    }

    public static MessageParser<SceneMapData> Parser { get { return _parser; } }
    private static readonly MessageParser<SceneMapData> _parser = new MessageParser<SceneMapData>(() => {  return (SceneMapData) MessagePool.Instance.Fetch(typeof(SceneMapData));   } );

    /// <summary>
    /// Every nested message, single or in a list, goes back to the pool before its reference is
    /// lost. The lists are recycled element by element and then cleared, so the pooled elements can
    /// be reused.
    /// </summary>
    public void MergeFrom(CodedInputStream input) {

        mapId_ = 0;
        for(int i=0;i<mapData_.Count;++i){
        MessagePool.Instance.Recycle(mapData_[i]);
        }
        mapData_.Clear();
        if(eLighting_!=null){
        MessagePool.Instance.Recycle(eLighting_);
        }
        eLighting_ = null;
        if(skybox_!=null){
        MessagePool.Instance.Recycle(skybox_);
        }
        skybox_ = null;
        for(int i=0;i<wayPointPosList_.Count;++i){
        MessagePool.Instance.Recycle(wayPointPosList_[i]);
        }
        wayPointPosList_.Clear();
        sideLength_ = 0;
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
                default:
                    input.SkipLastField();
                    break;
                case 8:
                {
                    MapId = input.ReadInt32();
                    break;
                }
                case 18:
                {
                    mapData_.AddEntriesFrom(input, _repeated_mapData_codec);
                    break;
                }
                case 26:
                {
                    // ELighting is read into a fresh instance on the first field-3 record after
                    // the reset. Later field-3 records in the same input merge into that instance.
                    if (eLighting_ == null) {
                        eLighting_ = new EnvironmentLighting();
                    }
                    input.ReadMessage(eLighting_);
                    break;
                }
                case 34:
                {
                    if (skybox_ == null) {
                        skybox_ = new SkyBox();
                    }
                    input.ReadMessage(skybox_);
                    break;
                }
                case 42:
                {
                    // Each field-5 record appends one position, in stream order.
                    wayPointPosList_.AddEntriesFrom(input, _repeated_wayPointPosList_codec);
                    break;
                }
                case 48:
                {
                    SideLength = input.ReadInt32();
                    break;
                }
            }
        }
    }

}

/// <summary>
/// A waypoint with an id (field 1), an optional position (field 2) and a list of int ids (field 3).
/// </summary>
public class WayPointData : IMessage {

    private int wayPointId_;
    public int WayPointId {
        get { return wayPointId_; }
        set {
            wayPointId_ = value;
        }
    }
    private MVector3 wayPointPos_;
    public MVector3 WayPointPos {
        get { return wayPointPos_; }
        set {
            wayPointPos_ = value;
        }
    }
    /// <summary>
    /// A codec tag of 26 makes field 3 packed: one tag, one length, then all the varints back to
    /// back. The list [1, 2, 3] is written as 1A 03 01 02 03.
    /// </summary>
    private static readonly FieldCodec<int> _repeated_wayPointIdList_codec
        = FieldCodec.ForInt32(26);
    private RepeatedField<int> wayPointIdList_ = new RepeatedField<int>();
    public RepeatedField<int> WayPointIdList {
        get { return wayPointIdList_; }
         set {wayPointIdList_ = value;}
    }

    public void WriteTo(CodedOutputStream output) {
        if (WayPointId != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(WayPointId);
        }
        if (wayPointPos_ != null) {
            output.WriteRawTag(18);
            output.WriteMessage(WayPointPos);
        }
        wayPointIdList_.WriteTo(output, _repeated_wayPointIdList_codec);
    }

    public int CalculateSize() {
        int size = 0;
        if (WayPointId != 0) {
            size += 1 + CodedOutputStream.ComputeInt32Size(WayPointId);
        }
        if (wayPointPos_ != null) {
            size += 1 + CodedOutputStream.ComputeMessageSize(WayPointPos);
        }
        // The packed list costs tag + length prefix + the varint bytes, so [1, 2, 3] adds 5. An
        // empty list adds 0 because nothing is written.
        size += wayPointIdList_.CalculateSize(_repeated_wayPointIdList_codec);
        return size;
    }

    public static MessageParser<WayPointData> Parser { get { return _parser; } }
    private static readonly MessageParser<WayPointData> _parser = new MessageParser<WayPointData>(() => {  return (WayPointData) MessagePool.Instance.Fetch(typeof(WayPointData));   } );

    public void MergeFrom(CodedInputStream input) {

        wayPointId_ = 0;
        if(wayPointPos_!=null){
        MessagePool.Instance.Recycle(wayPointPos_);
        }
        wayPointPos_ = null;
        // The ints need no recycling, so Clear alone resets the list.
        wayPointIdList_.Clear();
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
                default:
                    input.SkipLastField();
                    break;
                case 8:
                {
                    WayPointId = input.ReadInt32();
                    break;
                }
                case 18:
                {
                    if (wayPointPos_ == null) {
                        wayPointPos_ = new MVector3();
                    }
                    input.ReadMessage(wayPointPos_);
                    break;
                }
                // Both the packed form (26) and the one-value-per-tag form (24, field 3 as a
                // varint) are accepted. AddEntriesFrom reads a whole packed run or a single value
                // depending on the tag, so either encoding yields the same list.
                case 26:
                case 24: {
                    wayPointIdList_.AddEntriesFrom(input, _repeated_wayPointIdList_codec);
                    break;
                }
            }
        }
    }

}

/// <summary>
/// A map id plus a list of WayPointData at field 2.
/// </summary>
public class WayMapData : IMessage {

    private int mapId_;
    public int MapId {
        get { return mapId_; }
        set {
            mapId_ = value;
        }
    }
    private static readonly FieldCodec<WayPointData> _repeated_wayPointList_codec
        = FieldCodec.ForMessage(18, WayPointData.Parser);
    private RepeatedField<WayPointData> wayPointList_ = new RepeatedField<WayPointData>();
    public RepeatedField<WayPointData> WayPointList {
        get { return wayPointList_; }
         set {wayPointList_ = value;}
    }

    public void WriteTo(CodedOutputStream output) {
        if (MapId != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(MapId);
        }
        // Each waypoint is written as its own length-prefixed field-2 record, containing that
        // waypoint's packed id list.
        wayPointList_.WriteTo(output, _repeated_wayPointList_codec);
    }

    public int CalculateSize() {
        int size = 0;
        if (MapId != 0) {
            size += 1 + CodedOutputStream.ComputeInt32Size(MapId);
        }
        size += wayPointList_.CalculateSize(_repeated_wayPointList_codec);
        return size;
    }

    public static MessageParser<WayMapData> Parser { get { return _parser; } }
    private static readonly MessageParser<WayMapData> _parser = new MessageParser<WayMapData>(() => {  return (WayMapData) MessagePool.Instance.Fetch(typeof(WayMapData));   } );

    /// <summary>
    /// The waypoints are recycled before Clear. Each one was fetched through WayPointData.Parser
    /// when it was read.
    /// </summary>
    public void MergeFrom(CodedInputStream input) {

        mapId_ = 0;
        for(int i=0;i<wayPointList_.Count;++i){
        MessagePool.Instance.Recycle(wayPointList_[i]);
        }
        wayPointList_.Clear();
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
                default:
                    input.SkipLastField();
                    break;
                case 8:
                {
                    MapId = input.ReadInt32();
                    break;
                }
                case 18:
                {
                    wayPointList_.AddEntriesFrom(input, _repeated_wayPointList_codec);
                    break;
                }
            }
        }
    }

}

/// <summary>
/// A pair of ints at fields 1 and 2. Zero means unset for both, so a zero Number is never written.
/// </summary>
public class GroupAutoData : IMessage {

    private int groupId_;
    public int GroupId {
        get { return groupId_; }
        set {
            groupId_ = value;
        }
    }
    private int number_;
    public int Number {
        get { return number_; }
        set {
            number_ = value;
        }
    }

    public void WriteTo(CodedOutputStream output) {
        if (GroupId != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(GroupId);
        }
        if (Number != 0) {
            output.WriteRawTag(16);
            output.WriteInt32(Number);
        }
    }

    public int CalculateSize() {
        int size = 0;
        if (GroupId != 0) {
            size += 1 + CodedOutputStream.ComputeInt32Size(GroupId);
        }
        if (Number != 0) {
            size += 1 + CodedOutputStream.ComputeInt32Size(Number);
        }
        return size;
    }

    public static MessageParser<GroupAutoData> Parser { get { return _parser; } }
    private static readonly MessageParser<GroupAutoData> _parser = new MessageParser<GroupAutoData>(() => {  return (GroupAutoData) MessagePool.Instance.Fetch(typeof(GroupAutoData));   } );

    /// <summary>
    /// Resetting to zero keeps one message instance reusable from the pool, with no values left
    /// over from a previous read.
    /// </summary>
    public void MergeFrom(CodedInputStream input) {

        groupId_ = 0;
        number_ = 0;
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
                default:
                    input.SkipLastField();
                    break;
                case 8:
                {
                    GroupId = input.ReadInt32();
                    break;
                }
                case 16:
                {
                    Number = input.ReadInt32();
                    break;
                }
            }
        }
    }

}

/// <summary>
/// A map id plus a list of GroupAutoData entries at field 2.
/// </summary>
public class AutoMapData : IMessage {

    private int mapId_;
    public int MapId {
        get { return mapId_; }
        set {
            mapId_ = value;
        }
    }
    private static readonly FieldCodec<GroupAutoData> _repeated_autoData_codec
        = FieldCodec.ForMessage(18, GroupAutoData.Parser);
    private RepeatedField<GroupAutoData> autoData_ = new RepeatedField<GroupAutoData>();
    public RepeatedField<GroupAutoData> AutoData {
        get { return autoData_; }
         set {autoData_ = value;}
    }

    public void WriteTo(CodedOutputStream output) {
        if (MapId != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(MapId);
        }
        autoData_.WriteTo(output, _repeated_autoData_codec);
    }

    public int CalculateSize() {
        int size = 0;
        if (MapId != 0) {
            size += 1 + CodedOutputStream.ComputeInt32Size(MapId);
        }
        size += autoData_.CalculateSize(_repeated_autoData_codec);
        return size;
    }

    public static MessageParser<AutoMapData> Parser { get { return _parser; } }
    private static readonly MessageParser<AutoMapData> _parser = new MessageParser<AutoMapData>(() => {  return (AutoMapData) MessagePool.Instance.Fetch(typeof(AutoMapData));   } );

    public void MergeFrom(CodedInputStream input) {

        mapId_ = 0;
        // Each entry is returned to the pool before Clear removes the list's references to it.
        for(int i=0;i<autoData_.Count;++i){
        MessagePool.Instance.Recycle(autoData_[i]);
        }
        autoData_.Clear();
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
                default:
                    input.SkipLastField();
                    break;
                case 8:
                {
                    MapId = input.ReadInt32();
                    break;
                }
                case 18:
                {
                    // Each field-2 record adds one entry parsed by GroupAutoData.Parser. Entries
                    // that share a GroupId are kept as separate items; nothing here merges them.
                    autoData_.AddEntriesFrom(input, _repeated_autoData_codec);
                    break;
                }
            }
        }
    }

}

/// <summary>
/// A map id plus a list of ChapterPointData at field 2, read with that type's Parser.
/// </summary>
public class ChapterMapData : IMessage {

    private int mapId_;
    public int MapId {
        get { return mapId_; }
        set {
            mapId_ = value;
        }
    }
    private static readonly FieldCodec<ChapterPointData> _repeated_chapterPointList_codec
        = FieldCodec.ForMessage(18, ChapterPointData.Parser);
    private RepeatedField<ChapterPointData> chapterPointList_ = new RepeatedField<ChapterPointData>();
    public RepeatedField<ChapterPointData> ChapterPointList {
        get { return chapterPointList_; }
         set {chapterPointList_ = value;}
    }

    public void WriteTo(CodedOutputStream output) {
        if (MapId != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(MapId);
        }
        // The list is written after MapId so that the fields stay in ascending order. An empty
        // list contributes no bytes.
        chapterPointList_.WriteTo(output, _repeated_chapterPointList_codec);
    }

    public int CalculateSize() {
        int size = 0;
        if (MapId != 0) {
            size += 1 + CodedOutputStream.ComputeInt32Size(MapId);
        }
        size += chapterPointList_.CalculateSize(_repeated_chapterPointList_codec);
        return size;
    }

    public static MessageParser<ChapterMapData> Parser { get { return _parser; } }
    private static readonly MessageParser<ChapterMapData> _parser = new MessageParser<ChapterMapData>(() => {  return (ChapterMapData) MessagePool.Instance.Fetch(typeof(ChapterMapData));   } );

    public void MergeFrom(CodedInputStream input) {

        mapId_ = 0;
        // The chapter points are recycled and then cleared, following the same pattern as the
        // other container messages.
        for(int i=0;i<chapterPointList_.Count;++i){
        MessagePool.Instance.Recycle(chapterPointList_[i]);
        }
        chapterPointList_.Clear();
        uint tag;
        while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
                default:
                    input.SkipLastField();
                    break;
                case 8:
                {
                    MapId = input.ReadInt32();
                    break;
                }
                case 18:
                {
                    // Each field-2 record appends one chapter point, parsed into an instance that
                    // ChapterPointData.Parser supplies.
                    chapterPointList_.AddEntriesFrom(input, _repeated_chapterPointList_codec);
                    break;
                }
            }
        }
    }

}

   #endregion


}
