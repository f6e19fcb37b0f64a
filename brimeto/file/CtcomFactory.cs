/*
 * Builds the concrete record object for a record type, and for the two multi-variant types a
 * subtype byte as well. Type RET_TIME maps to CtcomTypex15. RET_SVDATA and RET_RAWDATA each pick a
 * class by subtype through a nested switch. Any type or subtype with no case falls back to a
 * CtcomUnknown instance, so callers always get a non-null CtcomRecord. The header-taking overloads
 * route through the type-and-subtype overload and then attach the header to the new object.
 */
namespace brimeto.file
{
/// <summary>
/// Summary description for CtcomFactory.
/// </summary>
  public sealed class CtcomFactory
  {
    /// <summary>
    /// Every branch assigns temp, including the defaults, so the method never returns null; for
    /// example, type RET_SVDATA with subType 4 has no case and yields a CtcomUnknown.
    /// </summary>
    public static CtcomRecord createRecord( tcomType type, byte subType)
    {
      CtcomRecord temp;

      switch (type)
      {
						// RET_TIME ignores subType entirely, so any subtype value produces the
						// same CtcomTypex15.
						case tcomType.RET_TIME:
              temp = new CtcomTypex15();
              break;
       // The recognised subtypes here are not contiguous: 0 to 3, 6 to 11, 14, 21, 23, 25, 27 and
       // 28; values such as 4, 5, 12 or 22 drop to the default.
       case  tcomType.RET_SVDATA: // Type x55
              switch ( subType )
              {
                case 0:
								        temp = new CtcomTypex55_0();
                  break;
                case 1:
								        temp = new CtcomTypex55_1();
								        break;
                case 2:
								        temp = new CtcomTypex55_2();
                  break;
                case 3:
								        temp = new CtcomTypex55_3();
                  break;
                case 6:
								        temp = new CtcomTypex55_6();
                  break;
                case 7:
								        temp = new CtcomTypex55_7();
								        break;
                case 8:
								        temp = new CtcomTypex55_8();
								        break;
                case 9:
								        temp = new CtcomTypex55_9();
								        break;
                case 10:
								        temp = new CtcomTypex55_10();
								        break;
                case 11:
								        temp = new CtcomTypex55_11();
								        break;
                case 14:
								        temp = new CtcomTypex55_14();
								        break;
                case 21:
								        temp = new CtcomTypex55_21();
								        break;
                case 23:
								        temp = new CtcomTypex55_23();
								        break;
                case 25:
								        temp = new CtcomTypex55_25();
								        break;
                case 27:
								        temp = new CtcomTypex55_27();
                  break;
                case 28:
								        temp = new CtcomTypex55_28();
								        break;
                default:
                  temp = new CtcomUnknown();
								        break;
              }
              break;
       // Raw-data subtypes are recognised only in the range 0 to 8; anything from 9 up gives
       // CtcomUnknown.
       case tcomType.RET_RAWDATA: // Type x57
              switch (subType)
              {
                      case 0:
                        temp = new CtcomTypex57_0();
                        break;
                      case 1:
                        temp = new CtcomTypex57_1();
                        break;
                      case 2:
                        temp = new CtcomTypex57_2();
                        break;
                      case 3:
                        temp = new CtcomTypex57_3();
                        break;
                      case 4:
                        temp = new CtcomTypex57_4();
                        break;
                      case 5:
                        temp = new CtcomTypex57_5();
                        break;
                      case 6:
                        temp = new CtcomTypex57_6();
                        break;
                      case 7:
                        temp = new CtcomTypex57_7();
                        break;
                      case 8:
                        temp = new CtcomTypex57_8();
                        break;
                      default:
                        temp = new CtcomUnknown();
                        break;
              }
              break;
       default:
						  // Any type outside the three handled ones also produces CtcomUnknown
						  // rather than throwing.
						  temp = new CtcomUnknown();
						  break;
				}
				return temp;
		}

		public static CtcomRecord createRecord(tcomType type)
		{
			// Defaults the subtype to 0, so RET_SVDATA gives a CtcomTypex55_0 and RET_RAWDATA a
			// CtcomTypex57_0.
			return createRecord(type,0x00);
		}

		public static CtcomRecord createRecord(CtcomHeader header)
		{
			// Same subtype-0 default as the type-only overload, but the header is also attached by
			// the overload below.
			return createRecord(header,0x00);
		}

		public static CtcomRecord createRecord(CtcomHeader header, byte subType)
		{
			CtcomRecord temp;
			// header.type is cast straight to tcomType, so a value with no matching enum member
			// still reaches the switch and ends in its default branch.
			temp = createRecord((tcomType) header.type,subType);
			// The header is assigned after construction, so the returned record carries the
			// caller's header rather than whatever its constructor set up.
			temp.header = header;
			return temp;
		}

		public static CtcomRecord createRecord(CtcomRecord _tcomRecord)
		{
				// Returns the very instance passed in; no new record is built.
				return _tcomRecord; 
		}
	}

}
