/*
 * Holds the firmware identity a device reports: revision, build, PCB, optional SVN, firmware type
 * and protocol. It is read from a Package's data fields or given field by field. Every constructor
 * funnels into the field-wise one, which fixes byte order and firmware type. Versions compare as a
 * (revision, build) pair. Equality also covers PCB and type.
 */
using System;

namespace Helper.Comm {
	public struct FirmwareInfo : IEquatable<FirmwareInfo>, IComparable<ValueTuple<byte, byte>> {

		/// <summary>
		/// Maps the package's data fields V3, V2, V1 and V0 to revision, build, PCB and firmware
		/// type, and the axis field to the protocol type.
		/// </summary>
		public FirmwareInfo(Package package, uint? svn = null)
			: this(package.DataFieldV3, package.DataFieldV2, package.DataFieldV1, (FWTypes)package.DataFieldV0, svn, (ProtocolDef.ProtocolType)package.DataFieldAxis) {
		}

		public FirmwareInfo(byte revision, byte build, byte pcb, FWTypes fwType, uint? svn, ProtocolDef.ProtocolType protocolType) {
			// For Calnotra, a zero revision means the two bytes are swapped: (0, 5) is stored as
			// revision 5, build 0.
			if (protocolType == ProtocolDef.ProtocolType.Calnotra && revision == 0) {
				Revision = build;
				Build = revision;
			} else {
				Revision = revision;
				Build = build;
			}
			Pcb = pcb;
			Svn = svn;
			// Firmware type is kept only for Commands3; every other protocol gets UNKNOWN, so
			// IsBootloader is false for them.
			FwType = protocolType == ProtocolDef.ProtocolType.Commands3 ? fwType : FWTypes.UNKNOWN;
			ProtocolType = protocolType;
		}

		/// <summary>
		/// Copies an existing value, replacing SVN only when a non-null one is given.
		/// </summary>
		public FirmwareInfo(FirmwareInfo info, uint? svn)
			: this(info.Revision, info.Build, info.Pcb, info.FwType, svn ?? info.Svn, info.ProtocolType) {
		}

		/// <summary>
		/// The high bit 0x80 marks a bootloader, so BL_CJ, BL_UTC and BL_SLED are 0x81 to 0x83;
		/// IsBootloader tests only that bit.
		/// </summary>
		[Flags]
		public enum FWTypes : byte {
			UNKNOWN = 0x00,
			CJ = 0x01,
			UTC = 0x02,
			SLED = 0x03,
			BL = 0x80,
			BL_CJ = BL + CJ,
			BL_UTC = BL + UTC,
			BL_SLED = BL + SLED
		};

		public ProtocolDef.ProtocolType ProtocolType { get; }
		public byte Revision { get; }
		public byte Build { get; }
		public ValueTuple<byte, byte> Version { get { return new ValueTuple<byte, byte>(Revision, Build); } }
		public byte Pcb { get; }
		public uint? Svn { get; }
		public FWTypes FwType { get; }
		public bool IsBootloader { get { return (FwType & FWTypes.BL) != 0; } }

		public override string ToString() {
			switch (ProtocolType) {
				case ProtocolDef.ProtocolType.Commands3:
					if (Svn == null ) {
						return $"Rev. {Revision}, Build {Build}, PCB {Pcb}, FwType {FwType}";
					}
					return $"Rev. {Revision}, Build {Build}, PCB {Pcb}, FwType {FwType}, SVN {Svn}";
				default:
					return $"Rev. {Revision}, Build {Build}, PCB {Pcb}";
			}
		}

		/// <summary>
		/// Orders by revision first, then build: against (4, 0), version (3, 10) gives a negative
		/// result and (4, 2) a positive one.
		/// </summary>
		public int CompareTo(ValueTuple<byte, byte> other) {
			var res = Revision.CompareTo(other.Item1);
			if (res != 0) {
				return res;
			}
			return Build.CompareTo(other.Item2);
		}

		/// <summary>
		/// Svn and ProtocolType are ignored, so infos differing only in SVN are equal; GetHashCode
		/// mixes the same four fields to stay consistent.
		/// </summary>
		public bool Equals(FirmwareInfo other) {
			return Revision == other.Revision && Build == other.Build && Pcb == other.Pcb && FwType == other.FwType;
		}

		public override bool Equals(object obj) {
			if (obj is FirmwareInfo) {
				var other = (FirmwareInfo)obj;
				return Equals(other);
			}
			return false;
		}

		public override int GetHashCode() {
			var hashCode = -1433504105;
			hashCode = hashCode * -1521134295 + Revision.GetHashCode();
			hashCode = hashCode * -1521134295 + Build.GetHashCode();
			hashCode = hashCode * -1521134295 + Pcb.GetHashCode();
			hashCode = hashCode * -1521134295 + FwType.GetHashCode();
			return hashCode;
		}

		public static bool operator <(FirmwareInfo fwInfo, ValueTuple<byte, byte> other) {
			return fwInfo.CompareTo(other) < 0;
		}

		public static bool operator >(FirmwareInfo fwInfo, ValueTuple<byte, byte> other) {
			return fwInfo.CompareTo(other) > 0;
		}

		public static bool operator <=(FirmwareInfo fwInfo, ValueTuple<byte, byte> other) {
			return fwInfo.CompareTo(other) <= 0;
		}

		public static bool operator >=(FirmwareInfo fwInfo, ValueTuple<byte, byte> other) {
			return fwInfo.CompareTo(other) >= 0;
		}

		public static bool operator ==(FirmwareInfo left, FirmwareInfo right) {
			return left.Equals(right);
		}

		public static bool operator !=(FirmwareInfo left, FirmwareInfo right) {
			return !(left == right);
		}

		/// <summary>
		/// The default struct, with every byte field zero and Svn null, built without running any
		/// constructor.
		/// </summary>
		public static FirmwareInfo None { get { return new FirmwareInfo(); } }
	}
}
