// Stand-in for MonoGame's content builder (mgcb), which cannot build effects here (it needs Wine
// and Windows) and has no arm64 natives. It reads Content.txt of a source folder and writes into
// an output Content folder: a SoundEffect .xnb of silent PCM for each sound, an OpenGL MGFX Effect
// .xnb for each effect from its GLSL, and every other file as it is (textures, spacing files).
// Usage: ContentBuilder <source folder> <output folder>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace ContentBuilder
{
	public static class Program
	{
		const string ListFile = "Content.txt";

		public static int Main(string[] args)
		{
			string source = args[0];
			string output = args[1];
			int written = 0;

			foreach (string line in File.ReadAllLines(Path.Combine(source, ListFile)))
			{
				string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (words.Length < 2 || words[0].StartsWith("#"))
				{
					continue;
				}
				string target = Path.Combine(output, words[1] + ".xnb");
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				if (words[0] == "sound")
				{
					File.WriteAllBytes(target, Xnb("Microsoft.Xna.Framework.Content.SoundEffectReader", SilentSound()));
				}
				else if (words[0] == "effect")
				{
					byte[] effect = Effect(words[1], File.ReadAllText(Path.Combine(source, words[2])), File.ReadAllText(Path.Combine(source, words[3])), words[4..]);
					File.WriteAllBytes(target, Xnb("Microsoft.Xna.Framework.Content.EffectReader", effect));
				}
				else
				{
					throw new InvalidDataException("Unknown asset kind: " + line);
				}
				written++;
			}

			// Files that need no building (textures, spacing files) are copied.
			foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
			{
				string extension = Path.GetExtension(file);
				if (extension != ".txt" && extension != ".vert" && extension != ".frag")
				{
					string target = Path.Combine(output, Path.GetRelativePath(source, file));
					Directory.CreateDirectory(Path.GetDirectoryName(target));
					File.Copy(file, target, true);
					written++;
				}
			}

			Console.WriteLine("ContentBuilder: " + written + " assets written to " + output);
			return 0;
		}

		// The .xnb container: one type reader, no shared resources, the payload as object 1.
		static byte[] Xnb(string reader, byte[] payload)
		{
			MemoryStream body = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(body);
			writer.Write7BitEncodedInt(1);
			writer.Write(reader);
			writer.Write(0);
			writer.Write7BitEncodedInt(0);
			writer.Write7BitEncodedInt(1);
			writer.Write(payload);

			MemoryStream file = new MemoryStream();
			BinaryWriter header = new BinaryWriter(file);
			header.Write(Encoding.ASCII.GetBytes("XNBd"));
			header.Write((byte)5);
			header.Write((byte)0);
			header.Write(10 + (int)body.Length);
			header.Write(body.ToArray());
			return file.ToArray();
		}

		// One second of 16-bit mono silence at 22050 Hz.
		static byte[] SilentSound()
		{
			const int rate = 22050;
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write(18);
			writer.Write((ushort)1);
			writer.Write((ushort)1);
			writer.Write(rate);
			writer.Write(rate * 2);
			writer.Write((ushort)2);
			writer.Write((ushort)16);
			writer.Write((ushort)0);
			writer.Write(rate * 2);
			writer.Write(new byte[rate * 2]);
			writer.Write(0);
			writer.Write(rate);
			writer.Write(1000);
			return stream.ToArray();
		}

		// An MGFX (version 10, OpenGL) effect: a vertex and a pixel shader, one technique with one
		// pass. Matrices fill vs_uniforms, floats and vectors ps_uniforms, a register each row.
		static byte[] Effect(string name, string vertexGlsl, string pixelGlsl, string[] parameterSpecs)
		{
			List<string> names = new List<string>();
			List<string> kinds = new List<string>();
			List<float> starts = new List<float>();
			foreach (string spec in parameterSpecs)
			{
				if (spec.StartsWith("-"))
				{
					for (int i = int.Parse(spec.Substring(1)); i > 0; i--)
					{
						names.Add("Unused" + names.Count);
						kinds.Add("unused");
						starts.Add(0);
					}
				}
				else
				{
					string[] parts = spec.Split(':');
					names.Add(parts[0]);
					kinds.Add(parts[1]);
					starts.Add(parts.Length > 2 ? float.Parse(parts[2], CultureInfo.InvariantCulture) : 0);
				}
			}

			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write(Encoding.ASCII.GetBytes("MGFX"));
			writer.Write((byte)10);
			writer.Write((byte)0);
			int key = 17;
			foreach (char c in name)
			{
				key = key * 31 + c;
			}
			writer.Write(key);

			// Constant buffers: 0 for the vertex shader, 1 for the pixel shader.
			writer.Write(2);
			WriteBuffer(writer, "vs_uniforms", kinds, "matrix", 64);
			WriteBuffer(writer, "ps_uniforms", kinds, null, 16);

			int texture = kinds.IndexOf("texture");
			writer.Write(2);
			WriteShader(writer, true, vertexGlsl, -1, 0);
			WriteShader(writer, false, pixelGlsl, texture, 1);

			writer.Write(names.Count);
			for (int i = 0; i < names.Count; i++)
			{
				int rows = 1, columns = 1;
				byte parameterClass = 0, type = 3;
				switch (kinds[i])
				{
					case "texture": parameterClass = 3; type = 7; rows = 0; columns = 0; break;
					case "vector3": parameterClass = 1; columns = 3; break;
					case "matrix": parameterClass = 2; rows = 4; columns = 4; break;
				}
				writer.Write(parameterClass);
				writer.Write(type);
				writer.Write(names[i]);
				writer.Write("");
				writer.Write(0);
				writer.Write((byte)rows);
				writer.Write((byte)columns);
				writer.Write(0);
				writer.Write(0);
				// Every component starts at the parameter's start value.
				for (int v = 0; type == 3 && v < rows * columns; v++)
				{
					writer.Write(starts[i]);
				}
			}

			writer.Write(1);
			writer.Write("Default");
			writer.Write(0);
			writer.Write(1);
			writer.Write("P0");
			writer.Write(0);
			writer.Write(0);
			writer.Write(1);
			writer.Write(false);
			writer.Write(false);
			writer.Write(false);

			writer.Write(Encoding.ASCII.GetBytes("MGFX"));
			MemoryStream payload = new MemoryStream();
			BinaryWriter payloadWriter = new BinaryWriter(payload);
			payloadWriter.Write((int)stream.Length);
			payloadWriter.Write(stream.ToArray());
			return payload.ToArray();
		}

		// A buffer of the parameters of one kind (matrix), or of the floats and vectors (null).
		static void WriteBuffer(BinaryWriter writer, string name, List<string> kinds, string kind, int size)
		{
			List<int> members = new List<int>();
			for (int i = 0; i < kinds.Count; i++)
			{
				bool vector = kinds[i] == "float" || kinds[i] == "vector3";
				if (kind == null ? vector : kinds[i] == kind)
				{
					members.Add(i);
				}
			}
			writer.Write(name);
			writer.Write((short)(members.Count * size));
			writer.Write(members.Count);
			for (int i = 0; i < members.Count; i++)
			{
				writer.Write(members[i]);
				writer.Write((ushort)(i * size));
			}
		}

		static void WriteShader(BinaryWriter writer, bool vertex, string glsl, int texture, int buffer)
		{
			writer.Write(vertex);
			byte[] code = Encoding.ASCII.GetBytes(glsl);
			writer.Write(code.Length);
			writer.Write(code);

			writer.Write((byte)(texture < 0 ? 0 : 1));
			if (texture >= 0)
			{
				writer.Write((byte)0);
				writer.Write((byte)0);
				writer.Write((byte)0);
				writer.Write(false);
				writer.Write("ps_s0");
				writer.Write((byte)texture);
			}

			writer.Write((byte)1);
			writer.Write((byte)buffer);

			// Position, colour and texture coordinate for the vertex shader.
			string[] attributes = vertex ? new[] { "vs_v0", "vs_v1", "vs_v2" } : new string[0];
			writer.Write((byte)attributes.Length);
			for (int i = 0; i < attributes.Length; i++)
			{
				writer.Write(attributes[i]);
				writer.Write((byte)i);
				writer.Write((byte)0);
				writer.Write((short)0);
			}
		}
	}
}
