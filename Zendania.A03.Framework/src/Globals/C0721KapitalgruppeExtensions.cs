/*
 * Maps each C0721Kapitalgruppe member to a single-letter code, with a blank for all legal forms.
 * Any value not listed throws, so the switch must be extended before a new group can be used here.
 */
using System;

    namespace Zendania.A03.Framework.Globals
    {
        public static class C0721KapitalgruppeExtensions
        {
            public static char AlphaCode(this C0721Kapitalgruppe c0721Kapitalgruppe)
            {
                switch (c0721Kapitalgruppe)
                {
                    // A space, not a letter, stands for the group that covers every legal form.
                    case C0721Kapitalgruppe.AlleRechtsformen:
                        return ' ';

                    case C0721Kapitalgruppe.Einzelunternehmen:
                        return 'B';

                    case C0721Kapitalgruppe.Kapitalgesellschaften:
                        return 'C';

                    case C0721Kapitalgruppe.Personenhandelsgesellschaften:
                        return 'D';

                    case C0721Kapitalgruppe.Genossenschaften:
                        return 'E';

                    case C0721Kapitalgruppe.PersonengesellschaftenOhneVollhafter:
                        return 'F';

                    // Reached for any numeric value cast to the enum that has no case above,
                    // including a newly added member. The exception carries the parameter name.
                    default:
                        throw new ArgumentOutOfRangeException("c0721Kapitalgruppe");
                }
            }
        }
    }
