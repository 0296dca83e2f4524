/*
 * Covers the managed wrapper over the native core: conversion to and from fixed-width fields,
 * sending messages to native classes and objects, fitting answers to their parameters, object
 * release, and reading raw return bytes. Each test installs a fresh CoreStandIn as the
 * process-wide Wrapper.Core, scripts its answers with Answer, and removes it again in Dispose.
 */
using System;
using System.IO;
using System.Text;
using NativeHost;
using Xunit;
using Zendania.A03.ManagedWrapper;
using Zendania.A03.ManagedWrapper.Structures;

namespace Zendania.Tests.ManagedWrapper
{
    /// <summary>
    /// Wrapper.Core is process-wide: every test class that installs a core joins this collection.
    /// </summary>
    [Collection("NativeCore")]
    public class WrapperTests : IDisposable
    {
        private readonly CoreStandIn core = new CoreStandIn();

        public WrapperTests()
        {
            Wrapper.Core = core;
        }

        public void Dispose()
        {
            Wrapper.Core = null;
        }

        [Fact]
        public void ConvertsValuesToCobolFieldsAndBack()
        {
            // ToAlphaNumeric pads with blanks up to the width or cuts the text; an optional third
            // argument sets the pad character.
            char[] name = "Muster".ToAlphaNumeric(8);
            Assert.Equal("Muster  ", AlphaNumeric.FromAlphaNumeric(name));
            Assert.Equal("Mus", new string("Muster".ToAlphaNumeric(3)));
            Assert.Equal("ab**", new string(AlphaNumeric.ToAlphaNumeric("ab", 4, '*')));
            // Reading a field keeps its leading and trailing blanks.
            Assert.Equal("  x ", AlphaNumeric.FromAlphaNumeric((Parameter)"  x "));

            Assert.Equal("004711", new string(4711.ToNumeric(6)));
            // A number too wide for the field keeps its lowest six digits.
            Assert.Equal("234567", new string(1234567L.ToNumeric(6)));
            Assert.Equal(4711, Numeric.FromNumeric<int>((Parameter)4711.ToNumeric(6)));
            // An all-blank numeric field reads as 0.
            Assert.Equal(0L, Numeric.FromNumeric<long>((Parameter)"     "));

            // Converting to Date drops the time of day; a default Date becomes DateTime.MinValue.
            Date date = (Date)new DateTime(2024, 3, 15, 10, 30, 0);
            Assert.Equal(new DateTime(2024, 3, 15), (DateTime)date);
            Assert.Equal(DateTime.MinValue, (DateTime)new Date());
            // The raw date bytes are a two-byte little-endian year followed by month and day, as
            // the expected 15 March 2024 shows.
            Assert.Equal(new DateTime(2024, 3, 15), (DateTime)Wrapper.PrepareOutput(new byte[] { 0xE8, 0x07, 3, 15 }, new Date()));
            Time time = Wrapper.PrepareOutput(new byte[] { 13, 45, 30 }, new Time());
            Assert.Equal(new[] { 13, 45, 30 }, new[] { (int)time.Hour, time.Minute, time.Second });
        }

        [Fact]
        public void OutputsKeepTheTypeAndWidthTheyWereSentWith()
        {
            // The first answer value is the return value and the rest map to parameters by
            // position; null leaves that parameter as it was sent.
            core.Answer("_C166_CBuchhaltungsInfoIntf", "GetNameOrtZ", null, null, null, "Muster GmbH", "A very long town name beyond the field");
            core.Answer("step323M", "GetSettingExt", (short)0, null, null, null, "Wert", 4, (byte)1);

            Parameter[] names = Wrapper.Invoke(NativeClass._C166_CBuchhaltungsInfoIntf, "GetNameOrtZ",
                4711.ToNumeric(6), 1.ToNumeric(5), string.Empty.ToAlphaNumeric(31), string.Empty.ToAlphaNumeric(10));
            Parameter[] setting = Wrapper.Invoke(NativeClass.step323M, "GetSettingExt", out short returnValue,
                1, "Section".ToAlphaNumeric(60), "Key".ToAlphaNumeric(60), new string(' ', 256), (short)0, (short)0);

            // Answers are fitted to the width sent: "Muster GmbH" is padded to 31 and the town
            // name is cut to 10.
            Assert.Equal("Muster GmbH".PadRight(31), (string)names[2]);
            Assert.Equal("A very lon", new string((char[])names[3]));
            Assert.Equal("004711", (string)names[0]);
            Assert.Equal(0, returnValue);
            Assert.Equal("Wert".PadRight(256), AlphaNumeric.FromAlphaNumeric(setting[3]));
            // An output keeps the type it was sent with: the int answer 4 arrives as short, and
            // the byte 1 as short 1.
            Assert.IsType<short>(setting[4].Value);
            Assert.Equal(4, (int)setting[4]);
            Assert.Equal((short)1, setting[5].Value);
        }

        [Fact]
        public void NativeObjectIsUsedAndReleased()
        {
            core.Answer("C2098_BuhPruefungFestschr", "New", CoreStandIn.NewObject("C2098_BuhPruefungFestschr"));
            core.Answer("C2098_BuhPruefungFestschr", "AlleFestgeschrieben", (short)1);

            Wrapper.Invoke(NativeClass.C2098_BuhPruefungFestschr, "New", out NativeObject pruefung, new NativeObject());
            Assert.True(pruefung.IsAvailable);
            Assert.Equal("NativeClass: C2098_BuhPruefungFestschr | ObjectReference: " + pruefung.Reference, pruefung.ToString());
            // The lower-case message name still reaches the answer for "AlleFestgeschrieben", so
            // message names match regardless of case.
            pruefung.Invoke("alleFestgeschrieben", out short alle);
            Assert.Equal(1, alle);

            int reference = pruefung.Reference;
            // Dispose releases the reference in the core. Later messages to the object give
            // default results instead of throwing.
            pruefung.Dispose();

            Assert.False(pruefung.IsAvailable);
            Assert.False(core.IsObjectReferenceValid(reference));
            pruefung.Invoke("AlleFestgeschrieben", out short afterDispose);
            Assert.Equal(0, afterDispose);
        }

        [Fact]
        public void UnavailableObjectsAndUnansweredMessagesGiveEmptyResults()
        {
            // With no answers scripted, none of these calls throws; each output takes its type's
            // empty value.
            Wrapper.NativeMdiFrame.Invoke("Hide");
            new NativeObject().Invoke("size", out int size);
            Wrapper.Invoke(NativeClass.C0206_BuMan, "getNewInstance", out NativeObject instance);
            Wrapper.Invoke(NativeClass.KontenrahmenGfSWCICS, "Entschluesseln", out string text, "003");
            Wrapper.Invoke<MemoryStream>(NativeClass.EditOptions, "GetEmptyEMailInf", out MemoryStream stream, null);

            Assert.Equal(0, size);
            Assert.False(instance.IsAvailable);
            Assert.Equal(string.Empty, text);
            Assert.Equal(0, stream.Length);
        }

        [Fact]
        public void PrepareOutputReadsReturningBytesByTypeOrByTheDefaultsType()
        {
            // A single byte is read as a number when the default is an int.
            Assert.Equal(42, Convert.ToInt32(Wrapper.PrepareOutput<object>(new byte[] { 42 }, 0)));
            // Two bytes of a short still give 300 for an int default.
            Assert.Equal(300, Wrapper.PrepareOutput(BitConverter.GetBytes((short)300), 0));
            // Text stops at the first NUL byte.
            Assert.Equal("abc", Wrapper.PrepareOutput(Encoding.Default.GetBytes("abc\0\0"), string.Empty));
            // With no bytes at all, the default itself comes back.
            Assert.Equal("leer", Wrapper.PrepareOutput(new byte[0], "leer"));
            // A reference the core does not know gives an unavailable object.
            Assert.False(Wrapper.PrepareOutput(BitConverter.GetBytes(99), new NativeObject()).IsAvailable);
        }

        [Fact]
        public void WithoutACoreMessagesToClassesFail()
        {
            // Without a core, reference checks report false and messages to classes throw
            // InvalidOperationException.
            Wrapper.Core = null;

            Assert.False(Wrapper.IsObjectReferenceValid(1));
            Assert.Throws<InvalidOperationException>(() => Wrapper.Invoke(NativeClass.C1726, "WeitereProduktinstanz"));
        }
    }
}
