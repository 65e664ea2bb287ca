// Part of the plain stand-in for the Unity engine (not Unity), used because Unity can't be had here.
// JsonUtility with Unity's field rules, values written and read through System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		public static string ToJson(object obj) { return ToJson(obj, false); }

		public static string ToJson(object obj, bool prettyPrint)
		{
			MemoryStream stream = new MemoryStream();
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				WriteObject(writer, obj);
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		// sets only the fields present in the JSON
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			// malformed text throws System.Text.Json's JsonException here, where Unity's
			// FromJsonOverwrite throws ArgumentException
			using (JsonDocument doc = JsonDocument.Parse(json))
				ReadObject(doc.RootElement, objectToOverwrite);
		}

		// ints, floats, bools, strings, enums, [Serializable] structs and classes (Vector2/3, Color too), arrays and List<T> of those
		static bool Serializable(Type t)
		{
			// only these scalar types count, so fields of other numeric types are skipped; Unity
			// also serializes the other numeric primitives such as long, double, short and byte
			if (t == typeof(int) || t == typeof(float) || t == typeof(bool) || t == typeof(string) || t.IsEnum) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t)
				&& !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
		}

		static List<FieldInfo> Fields(Type t)
		{
			List<FieldInfo> list = Serial.Fields(t, false);
			list.RemoveAll(f => !Serializable(f.FieldType));
			return list;
		}

		static void WriteObject(Utf8JsonWriter w, object obj)
		{
			w.WriteStartObject();
			foreach (FieldInfo f in Fields(obj.GetType()))
			{
				w.WritePropertyName(f.Name);
				WriteValue(w, f.FieldType, f.GetValue(obj));
			}
			w.WriteEndObject();
		}

		static void WriteValue(Utf8JsonWriter w, Type t, object v)
		{
			if (t == typeof(int)) w.WriteNumberValue((int)v);
			else if (t == typeof(float)) w.WriteNumberValue((float)v);
			else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
			else if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
			else if (t.IsEnum) w.WriteNumberValue(Convert.ToInt32(v));
			else if (t.IsArray || t.IsGenericType)
			{
				Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				w.WriteStartArray();
				if (v != null)
					foreach (object item in (IList)v) WriteValue(w, element, item);
				w.WriteEndArray();
			}
			else WriteObject(w, v ?? Activator.CreateInstance(t));
		}

		static void ReadObject(JsonElement e, object obj)
		{
			foreach (FieldInfo f in Fields(obj.GetType()))
				if (e.TryGetProperty(f.Name, out JsonElement value))
					f.SetValue(obj, ReadValue(value, f.FieldType, f.GetValue(obj)));
		}

		static object ReadValue(JsonElement e, Type t, object existing)
		{
			if (t == typeof(int)) return e.GetInt32();
			if (t == typeof(float)) return e.GetSingle();
			if (t == typeof(bool)) return e.GetBoolean();
			if (t == typeof(string)) return e.GetString();
			if (t.IsEnum) return Enum.ToObject(t, e.GetInt32());
			if (t.IsArray)
			{
				Type element = t.GetElementType();
				Array array = Array.CreateInstance(element, e.GetArrayLength());
				int i = 0;
				foreach (JsonElement item in e.EnumerateArray()) array.SetValue(ReadValue(item, element, null), i++);
				return array;
			}
			if (t.IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (JsonElement item in e.EnumerateArray()) list.Add(ReadValue(item, t.GetGenericArguments()[0], null));
				return list;
			}
			object obj = existing ?? Activator.CreateInstance(t);
			ReadObject(e, obj);
			return obj;
		}
	}
}
