/*
 * Checks how four reading bytes decode into a MeasurementResultValue: digits and decimal point,
 * sign, the SI prefix and unit chosen by the function byte, overload and no-value states,
 * comparison and averaging. Bytes packs digit codes into the reading layout, and Read decodes them
 * through MeasurementResultData. FileTests and MeterTests reuse both helpers to build stored
 * records.
 */
using Xunit;
using Value = BTDMMlab.DeviceClass.MeasurementResultValue;
using Status = BTDMMlab.DeviceClass.MeasurementResultValueStatus;
using Cmp = BTDMMlab.DeviceClass.MeasurementResultValue.CompareResultStatus;
using Func = BTDMMlab.DeviceClass.API_DM_FUNC;

namespace BTDMMlab.Tests
{
	/// <summary>The decode of the meter's 4 reading bytes, which every job rests on.</summary>
	public class DecodeTests
	{
		/// <summary>
		/// Runs once, before the first use of the class, including calls to Bytes and Read from
		/// other test classes; the DeviceClass object is dropped at once and is built only for what
		/// its constructor sets up.
		/// </summary>
		static DecodeTests()
		{
			// the reading classes log through the device's MyCommonFun
			new DeviceClass(new MyCommonFun());
		}

		/// <summary>Reading bytes: five digit codes, the point bits (4 - position), sign, function.</summary>
		internal static byte[] Bytes(int[] d, int pointBits, bool negative, Func func)
		{
			// Two digit codes go in each byte, high nibble first. The third byte's low nibble
			// holds 8 for minus plus the point bits, so pointBits must stay below 8 and every code
			// below 16. Example: digits 1,2,3,4,5 with point bits 4 give 0x12, 0x34, 0x54 and the
			// function byte; a negative reading makes the third byte 0x5C.
			return new byte[] { (byte)(d[0] << 4 | d[1]), (byte)(d[2] << 4 | d[3]), (byte)(d[4] << 4 | (negative ? 8 : 0) | pointBits), (byte)func };
		}

		internal static Value Read(int[] d, int pointBits, bool negative, Func func)
		{
			return new Value(new DeviceClass.MeasurementResultData(Bytes(d, pointBits, negative, func)));
		}

		static readonly int[] D12345 = { 1, 2, 3, 4, 5 };

		[Fact]
		public void DigitsAndDecimalPoint()
		{
			// Point bits 4 put one digit before the point and point bits 2 put three, as the
			// expected strings show; sValue starts with a blank or a minus for the sign.
			Value v = Read(D12345, 4, false, Func.F_UDC_V);
			Assert.Equal(Status.M_OK, v.vStatus);
			Assert.Equal(" 1.2345", v.sValue);
			Assert.Equal(1.2345, v.fValue, 9);
			Assert.Equal(" 1.2345 V DC", v.sValueFull);
			v = Read(D12345, 2, false, Func.F_UDC_V);
			Assert.Equal(" 123.45", v.sValue);
			Assert.Equal(123.45, v.fValue, 9);
			// The expected string shows digit code 11 as a blank and code 12 as a minus.
			v = Read(new[] { 11, 12, 0, 5, 0 }, 2, false, Func.F_UDC_V);
			Assert.Equal("  -0.50", v.sValue);
		}

		[Fact]
		public void SiPrefixAndUnitPerFunction()
		{
			Value v = Read(D12345, 2, false, Func.F_UDC_MV);
			Assert.Equal("mV DC", v.sPrefixUnitAdd);
			// fValue is in base units, so 123.45 mV gives 0.12345, while sValueE keeps the shown
			// digits and adds E-3.
			Assert.Equal(0.12345, v.fValue, 9);
			Assert.Equal(" 123.45E-3", v.sValueE);
			v = Read(D12345, 2, false, Func.F_R_KOHM);
			Assert.Equal("kOhm", v.sPrefixUnitAdd);
			Assert.Equal(123450, v.fValue, 6);
			Assert.Equal("µA AC", Read(D12345, 2, false, Func.F_IAC_UA).sPrefixUnitAdd);
			Assert.Equal("nF", Read(D12345, 2, false, Func.F_C_NF).sPrefixUnitAdd);
			Assert.Equal("V dio", Read(D12345, 2, false, Func.F_DIO_V).sPrefixUnitAdd);
			Assert.Equal("°C", Read(D12345, 2, false, Func.F_T_DEGC).sPrefixUnitAdd);
			Assert.Equal(" 123.45", Read(D12345, 2, false, Func.F_F_HZ).sValueE);
		}

		[Fact]
		public void NegativeReadingHasNegativeValue()
		{
			Value v = Read(D12345, 4, true, Func.F_UDC_V);
			Assert.Equal("-1.2345", v.sValue);
			Assert.Equal(-1.2345, v.fValue, 9);
			Assert.Equal(Cmp.CS_GT, v.CompareResult(Read(new[] { 2, 2, 3, 4, 5 }, 4, true, Func.F_UDC_V)));
		}

		[Fact]
		public void OverloadKeepsOnlyItsSign()
		{
			// The expected string shows code 10 as L; an overload keeps no number, only a positive
			// or negative fValue taken from the sign bit.
			Value v = Read(new[] { 0, 10, 11, 11, 11 }, 3, false, Func.F_R_MOHM);
			Assert.Equal(Status.M_OL, v.vStatus);
			Assert.Equal(" 0L.   ", v.sValue);
			Assert.True(v.fValue > 0);
			Assert.True(Read(new[] { 10, 10, 10, 10, 10 }, 4, true, Func.F_R_MOHM).fValue < 0);
		}

		[Fact]
		public void NoValueForAllFFOrUnknownFunction()
		{
			DeviceClass.MeasurementResultData data = new DeviceClass.MeasurementResultData(new byte[] { 0xff, 0xff, 0xff, 0xff });
			Assert.False(data.isOK);
			Assert.Equal(Status.M_NOVALUE, new Value(data).vStatus);
			Assert.False(new DeviceClass.MeasurementResultData(new byte[3]).isOK);
			Assert.Equal(Status.M_NOVALUE, Read(D12345, 4, false, Func.F_NONE).vStatus);
			Assert.Equal(Status.M_NOVALUE, Read(D12345, 4, false, Func.F_NUM).vStatus);
		}

		[Fact]
		public void CompareResultRules()
		{
			Value none = new Value();
			Value one = Read(D12345, 4, false, Func.F_UDC_V);
			Value milli = Read(D12345, 2, false, Func.F_UDC_MV);   // 123.45 mV
			Value olPlus = Read(new[] { 10, 10, 10, 10, 10 }, 4, false, Func.F_UDC_V);
			Value olMinus = Read(new[] { 10, 10, 10, 10, 10 }, 4, true, Func.F_UDC_V);
			Assert.Equal(Cmp.CS_NOVALUE, none.CompareResult(one));
			Assert.Equal(Cmp.CS_NEW, one.CompareResult(none));
			// A different function byte makes two values incomparable, even when their digits are
			// equal.
			Assert.Equal(Cmp.CS_DIFFERENT, one.CompareResult(Read(D12345, 4, false, Func.F_UAC_V)));
			Assert.Equal(Cmp.CS_GT, olPlus.CompareResult(one));
			Assert.Equal(Cmp.CS_LS, olMinus.CompareResult(one));
			Assert.Equal(Cmp.CS_LS, one.CompareResult(olPlus));
			Assert.Equal(Cmp.CS_GT, one.CompareResult(olMinus));
			Assert.Equal(Cmp.CS_SAME, one.CompareResult(Read(D12345, 4, false, Func.F_UDC_V)));
			// Values of one function are compared in base units: 1.2345 V exceeds 123.45 mV, which
			// is 0.12345 V.
			Assert.Equal(Cmp.CS_GT, one.CompareResult(milli));
			Assert.Equal(Cmp.CS_LS, milli.CompareResult(one));
		}

		[Fact]
		public void AvrAddRules()
		{
			Value avr = new Value();
			avr.AvrAdd(new Value());
			Assert.Equal(Status.M_NOVALUE, avr.vStatus);
			// Readings of 0.0001, 0.0002 and 0.0006 V count as three samples and average to 0.0003
			// after AvrCalculate.
			avr.AvrAdd(Read(new[] { 0, 0, 0, 0, 1 }, 4, false, Func.F_UDC_V));
			avr.AvrAdd(Read(new[] { 0, 0, 0, 0, 2 }, 4, false, Func.F_UDC_V));
			avr.AvrAdd(Read(new[] { 0, 0, 0, 0, 6 }, 4, false, Func.F_UDC_V));
			Assert.Equal(3, avr.nAvrSamples);
			avr.AvrCalculate();
			Assert.Equal(0.0003, avr.fValue, 9);
			// An overload added after normal readings outweighs them: the result is OL with one
			// sample and keeps the overload's negative sign.
			avr.AvrAdd(Read(new[] { 10, 10, 10, 10, 10 }, 4, true, Func.F_UDC_V));
			avr.AvrAdd(Read(D12345, 4, false, Func.F_UDC_V));
			avr.AvrCalculate();
			Assert.Equal(Status.M_OL, avr.vStatus);
			Assert.Equal(1, avr.nAvrSamples);
			Assert.True(avr.fValue < 0);
		}
	}
}
