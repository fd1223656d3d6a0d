/*
 * Reads a replay archive in two ways. The constructor loads the whole file, checks for the MPQ
 * user-data signature and decodes the serialized header at byte 16 for version, build and frame
 * count. readFile instead opens the archive through StormLib on each call to pull out one named
 * file. The static readers share a byte offset passed by ref, so callers chain them over one
 * buffer in read order. parseSerializedData recurses through nested values and uses parseVLFNumber
 * for counts, keys and most numbers.
 */
using System.Buffers.Binary;
using System.Runtime.InteropServices;
using PHP.Core;

// The replay archive that SC2Replay.parseReplay takes: the header from the user data in front of the MPQ archive,
// the files inside through Debian's libstorm9 (StormLib), and the static readers that the parsers share.
public class MPQFile
{
    private const string Storm = "libstorm.so.9";
    [DllImport(Storm)] [return: MarshalAs(UnmanagedType.U1)] private static extern bool SFileOpenArchive(string name, uint priority, uint flags, out IntPtr archive);
    [DllImport(Storm)] [return: MarshalAs(UnmanagedType.U1)] private static extern bool SFileOpenFileEx(IntPtr archive, string name, uint scope, out IntPtr file);
    [DllImport(Storm)] private static extern uint SFileGetFileSize(IntPtr file, IntPtr sizeHigh);
    [DllImport(Storm)] [return: MarshalAs(UnmanagedType.U1)] private static extern bool SFileReadFile(IntPtr file, byte[] buffer, uint size, out uint read, IntPtr overlapped);
    [DllImport(Storm)] [return: MarshalAs(UnmanagedType.U1)] private static extern bool SFileCloseFile(IntPtr file);
    [DllImport(Storm)] [return: MarshalAs(UnmanagedType.U1)] private static extern bool SFileCloseArchive(IntPtr archive);

    private readonly string filename, version;
    private readonly int build, frames;
    private readonly bool parsed;

    public MPQFile(string filename)
    {
        this.filename = filename;
        byte[] s = File.ReadAllBytes(filename);
        // Without the signature every field keeps its default and isParsed stays false.
        if (!s.AsSpan().StartsWith("MPQ\x1B"u8)) return;
        int numByte = 16;
        var userData = (PhpArray)parseSerializedData(s, ref numByte);
        var v = (PhpArray)userData[1];
        // Entries 1 to 4 of the version map are joined with dots, so 1, 0, 3 and 16291 give
        // 1.0.3.16291; the fourth entry is also the build.
        version = $"{v[1]}.{v[2]}.{v[3]}.{v[4]}";
        build = (int)v[4];
        frames = (int)userData[3];
        parsed = true;
    }

    public bool isParsed() => parsed;
    public int getBuild() => build;
    public string getVersion() => version;
    /// <summary>
    /// Divides by 16, rounding up: 12050 frames give (12050 + 15) / 16 = 754.
    /// </summary>
    public int getGameLength() => (frames + 15) / 16;

    // The file's bytes, or false when the archive lacks it.
    public object readFile(string name)
    {
        // The archive is opened and closed again on each call, so nothing stays open between
        // reads.
        if (!SFileOpenArchive(filename, 0, 0x100, out IntPtr archive)) return false;
        object result = false;
        if (SFileOpenFileEx(archive, name, 0, out IntPtr file))
        {
            var data = new byte[SFileGetFileSize(file, IntPtr.Zero)];
            SFileReadFile(file, data, (uint)data.Length, out _, IntPtr.Zero);
            SFileCloseFile(file);
            result = data;
        }
        SFileCloseArchive(archive);
        return result;
    }

    public static int readByte(byte[] s, ref int numByte) => s[numByte++];

    public static byte[] readBytes(byte[] s, ref int numByte, int length)
    {
        // The offset moves first, then the range that ends at it is copied; a range past the end
        // of s throws.
        numByte += length;
        return s[(numByte - length)..numByte];
    }

    public static uint readUInt32(byte[] s, ref int numByte)
    {
        numByte += 4;
        return BinaryPrimitives.ReadUInt32LittleEndian(s.AsSpan(numByte - 4));
    }

    // 7 bits a byte, lowest first; bit 0 of the result is the sign.
    public static long parseVLFNumber(byte[] s, ref int numByte)
    {
        long value = 0;
        for (int shift = 0; ; shift += 7)
        {
            int b = s[numByte++];
            value |= (long)(b & 0x7F) << shift;
            // A byte below 0x80 ends the number. For example, 0x87 0x01 gives 7 | 1 << 7 = 135,
            // which is odd, so the result is -(135 >> 1) = -67.
            if (b < 0x80) return (value & 1) != 0 ? -(value >> 1) : value >> 1;
        }
    }

    // Byte strings as byte[], arrays and maps as PhpArray, numbers as int, or long past int's range.
    public static object parseSerializedData(byte[] s, ref int numByte)
    {
        int type = readByte(s, ref numByte);
        // Type 4 is a list: it skips two bytes before its count and keys its entries 0, 1, 2 in
        // order. Type 5 is a map, and each of its entries carries its own VLF key.
        if (type is 4 or 5)
        {
            var array = new PhpArray();
            numByte += type == 4 ? 2 : 0;
            for (long count = parseVLFNumber(s, ref numByte); count > 0; count--)
                array[type == 4 ? array.Count : (int)parseVLFNumber(s, ref numByte)] = parseSerializedData(s, ref numByte);
            return array;
        }
        // Type 6 is one byte and 7 is a little-endian uint32; any other type, including the length
        // of a type 2 string, is a VLF number.
        long value = type switch { 6 => readByte(s, ref numByte), 7 => readUInt32(s, ref numByte), _ => parseVLFNumber(s, ref numByte) };
        if (type == 2) return readBytes(s, ref numByte, (int)value);
        return value is >= int.MinValue and <= int.MaxValue ? (object)(int)value : value;
    }
}
