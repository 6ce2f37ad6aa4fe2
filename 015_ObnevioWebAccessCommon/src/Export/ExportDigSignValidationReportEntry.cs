/*
 * Builds a digital signature validation report for the requested repository entries and writes it
 * as an HTML page, a tab-separated text file or an .xlsx workbook, then hands the file to the
 * export data store. StartExportFunc runs the export: it waits for an audit reason when one is
 * required, checks export rights, sets name, extension and MIME type from the requested format,
 * and then calls GetHTMLReport or GetDelimitedReportRows. Both builders first pass each requested
 * id to ExtractDocuments, which appends every document it reaches, descending through folders, to
 * the shared m_entryIdList. They then produce one HTML section or a set of rows per collected id.
 * Each signature's status is checked against a manifest of its document, and certificate info
 * supplies the signer's name. Progress goes into Status.Completion and is persisted with SaveState
 * after every step, so a poller can follow the export.
 */
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;

namespace Obnevio.WebAccess.Common.Export
{
    /// <summary>
    /// Export entry for the validation report. The document ids gathered during the collecting pass
    /// are kept in a field, so the later report-building pass can read the same list.
    /// </summary>
    [Serializable()]
    internal class ExportDigSignValidationReportEntry : ExportEntry
    {
        /// <summary>
        /// Width of the box that signature images are scaled into in the HTML report. It is also
        /// the fallback width when an image cannot be decoded.
        /// </summary>
        private const int MAX_WIDTH = 192;
        /// <summary>
        /// Height of the same box. Together with MAX_WIDTH it gives a 2:1 box, which
        /// GetResizedWidthHeight uses to decide which side to constrain.
        /// </summary>
        private const int MAX_HEIGHT = 96;
        /// <summary>
        /// Inline image used as the status badge over a signature that verified successfully.
        /// Embedding it keeps the HTML file free of external references.
        /// </summary>
        private const string VALID_ICON_SRC = @"data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAADAAAAAwCAYAAABXAvmHAAAACXBIWXMAAA7DAAAOwwHHb6hkAAAL/UlEQVRoge2ae4xc1X3HP+feO6/dnX14d2H9wF57cTEKBJJQCG+IaROSChKR5tEQ5aGkUpoIJaRJIFKURGqkCpq0palAoo1oSh4uAVqo5IYG7BSLuAbiNTYLwWvDPmzvrnd3dnbncV/nnPxxH3PvzKwDhjR/pEc6mpnro3u+3+/vec4a/n/8bod4vS/49MNn5/rWy/cq17xOaPNcKcU6ocx1Womc9EFr7SglZzXquC/lUaX8x5xK9sffv/mw8zsl8LXRsy/3XOM2ITPXmhnRaVpgmGCaAgwwDNASfA+kB74DrgNOTWNXla1wn5I4f3PfB6Z2/p8S+Mozw5cJlb/LMqy35TvAygbAtRIoBVoDOgCvNGgVzsR36UG9CtUS2I77oivrt/7oY5OnReRVE/izfxsoDm/pu1vL7Ic7i8LIdSZBBeAhBJ4AjFqdiNZQXYLySa08Vd85M1H6yBPfXCy/4QRu2b1pS0dH4T8KBeu8fCcIg0DldqorjSNrOH4Nx7fxpYfnO0il0EqgtYGlcxhkMMmRMzqxdAcrJSiXnInyfHn7zttnj7xhBG57ZstVhp9/MN9lDBSKSRVD1UNFHWlTdRep+8tIKQNiKm2h6LdqsgbKJG92o1fW4CxblWpt+eZHbp1+JHj76yDw5aeHrxdu50NdfSKf6wg30wnVJXjKYcmZwfYrMbhTgU8CVzLxXQm0BrnSiVE9w3ed2if+80vHfgio0yLwl3uH32qqjt1dPUYxAB9sEKmupGbZm6PiLqCUTivbBFw1g0/FiYifR+tqZVDLfY5aMW984lsz/30qEma7hx/+0UCxt7tnd2e3eWauA3ST6r70WbCnqHnlWPHfqHq0po3qWqYJmhlwvLrl+vp6y8jcv/SyV1mNgNHu4Vkb++7JF8zhfIcIwMhAA+2D7dvM1Y5i+1WUDN0gngIlBTJ83nYqUOG61DPVWKMVFLoFIlfv77/Y+wFQeNUWuPWp4WtxC3cU+w2hSZhcgiPrzNdfQSp5atVlwk2a/T5ymaaUmg5sgdYCKydYXpSb1mwVR+dH9aF2rmQ1PxBu7s7OXsNAhKqHBcmXLgv1SaRUTZuLWL1VgelA9ei5rFlkxs9l0NpKqXiI2uA4Sqs4HkjEWrHfECtKfQN4FFhoJpGywOd/PvyOjFG4rWuNiFUPipBmvj6B67sNkAk3iHxYNYGPgSfAaw3ixa1cveHjXHnhuzireB7TC0eomfPBmsQ6rcHKCOyq7ulcK6ZKY/o5wF/dAn72i7legfbT1bPszOF4dkLV1VNj0h3iIE1mnxc28+5Nn+Xtl1zG0NAQudwfsunIFh549tu8oP+rURTDCo6GfJeBN6Q/AzwIOEkrxEH8p98fLCIz11gZkJFLSHB8mxVnIQwwgUyong7MYErZCNIoHqL13uF1bB/6Cy65+FKGhobo6uoil8txwbaL+Ow770jESUNApQS5vIG29NbiFrEVyCU1jwmsXd91nZUxOoRIu0TZnkNK3Ta7xIqnnou2WcV9pZ/Luj7J5ZdeGYM3jGB70zTp7C7EYkSxpXVoQQFWVlj9bxY3AF0k6ldMQPnmDWamkT1UqH7draRTXpPq0k8AD1VvTo/udA9v4aO844p3snbtWorFYgxeCEHZnmfH/jtbXDTpplZWkBvgGqAnibsRA9I83zAC94l8tmKXkMnskqyYqxWkpM8rkAtF3mR/kOv/6L1s2LCB7u7uFHhX2tz71O3sPrIjUFxBlL5RobNrMC2ByLIB6AWyQD1FQEtjvWE2QCgFFXc5nR6bUmOU9lLZJ0FELufZNPce/uRdH2Djxo309vZimiZCiJjAff/7DXaN72i4SxTEiYkOzhwYFIE+IN9KQImeiL1S4Ph1pC/bFhpvag1dc28mm8tSHTqE3XmipZ+RlSxnTm7nxutuZtOmTS3gAf5131/x74fuBiVi1SMMNBEQhgFCZoHuZCA3XEibWTSxy9ScSjpQQ4DuVB9nl97P9stvYHBwkCOzB3l04g6WOw/HG0rbon/iKm66+lOMjIzQ19eHZVkp5R8+8F12jP5tTLyd6gEpkfiOAXQAmRYCUfBF3x3fbhAIlXFnu9i48B7++Ir3MTIyQk9PD5s3b2awby3fe/rLlLrG0FpQeOkC3nfFpznnnHMYGBggk4n3QwjBrpce4P5n/hpfeo33t6jesAoJUqH/xwU4jmbfV670G4B9z40zifSD/N8z+Xauu+gmhoeH6e7uxjRNTNPkovMu45ar76a3dD6Zw9u48cLPsG3bNvr7+8lmsynln554jH/e+zUqznKq4qYTRVMBbLiWDkVvzULSVxUljUJkAU/6jWIUvmDkjLcwMjJCb29vyiW01mzbcj5ffff9zM3OMjAwyODgIPl8HiFEPMdO7OWePbdxcuV4Q2lOoTqNTyU16HQbkSLg+3LG96xBi8gCutFOhJllPvM8pmmSy+XQ4e7JoNx41kbWr1uPUipWPpqvLIzxj09+ieml8bhFSPk+IvG9lYD0NfjUCHqh1lbCtf3Dnh2mxjZtgFIw0fUzHj7491QqlRhYRCKa2WyWfD6PaZrxv82tTHPX7i9weO5Aa8rViYqbnCkSAt8Fvy4WABeQLQRqS+5O106erow4iKPK6muPPcvf494nv8piaQHDMDAMI0UksgyAYRhUnCW+8/jnOHjiF226zVMAT4DXgOcoapP6eaAGeC0Eju6t7HLqypFesIHQVqOfiXsbgZKKveUf8g8/v4WZk8fRWqcskJy+8rhr1608O/VECjivUnUdxYTS+I5Wi6P6ILBM0JGmCRx6aOl4versd+sarcEgmwAvSB7qlYKD1Z/y7cf/nMkTR2MSze50z//czq7DPzlt1Qnj0akptCPm3bJeAEqAHeFOHmj0wLkZWeztvDGTF3i+S92toZUITma6cUqKAC14Uxya3Mdw8UIG+4YQQsQu9U97vs5DB+5GK50oSKIN2HDzGLhI/I7c26c0ymP1Y/og8CuCk5luJsDEL6rTI9f2fDCTsXoM06Bil9vn4zB7KCUo+7OMTu1hMDPMmu4BFJKf/PK77Pjl3+FJNwbVLjXGnxHBhOoRfqcq8Sp65dij6kHgSDir0drkiUwDlennl+7MXDh0V/dAXqBMlJKxYg0LpN1gzj3Kt/Z8CP3k6qkxAtZe9TTwJKJ6yad8QDwRus4xoNJ4Q+u1irPv3pMPLS9WDtgrgkKmO+X3keqrHdwbs6F6BLo5SHUiSJtVj2a97KNdY2Z+n9oPHAdmSQQwtF6raMA/OV49sO6CnpuyVi5X9ZcSqqdb3tMpSPwm1cNhr0jcivImH9D3KYdp4BAwRSKFtiMAoJxlVdeWV+rb0LvdU46hhN8AlZgRgEYbkPb1GFwqu7T39eRwqgp7ydcLT4kHa1P6CDBGELwrzcvbEdCAuzDuzFhFyZoz+y+u2EvCyIjfiupp8AK7IqmXfFbGxE8Xn1WjwDhwkMB9JE2j7d0oQa/hzL1QnySjvM7Bwltt1zatbAhCJRRtlxpTJNqr3gxeI7DLPs6yr8qj4pH5vWoUmAAOAJMELUTLWI0ABE1TfXHcPuYucaJjvfE2X8mcmYny9BunutaC+pKHV1HO7GP8oDymD4egD9BIm22j5VQEIAiYSnXOny+/qMY6N4pttiPXIARmppVA/PEaVHcqksqci6yImVd+rP7FOckJ4GgIfpymtPlaCeiQxIpv6/L8fvWc0KJi9bDZdVUeDYYlEJxa9Zb0rsCtKeolD6+qquX9Yufxnepx7TEPvAQ8B7wcglecYrzaP/IJgpuAIeAPgJHBS42res/lSqPAkJkVhpUxMCwRzNA60fA9jfI10tP4rkI6WmtXzJdf0Pvm96oxgg5zjsBdXgJmCPqdVZV/rQSikSG4l9kAbAbWGxkGzrjCuKRjndhqdug+TAoInU/nd+EghS3rlGrH9NGTe9So8nBD4EsEFfZlYDr8ncr1byQBCKp3juB+ZghYB5xBcGNWIDh0Z0mfXRVBUnDDWQfKBKofJ1C8RNPF7W+LQDORLoK7mjUE1ikSXH100IgxGYKuEhSjJWCRoLevnA7waLzu/ysRDpNA9TwBqQztLeARgLVpOhr+3o5fA0WBxu4RfHrJAAAAAElFTkSuQmCC";
        /// <summary>
        /// Inline image used as the status badge over any signature whose status is not Success.
        /// </summary>
        private const string INVALID_ICON_SRC = @"data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAADAAAAAwCAYAAABXAvmHAAAACXBIWXMAAA7DAAAOwwHHb6hkAAANWElEQVRoge2aW4wcVX7Gf+dUdXXPxTPjsT32+H7DgA22YcbGS4DYDmAI2X2IdpMNXhJFucA6kSIlYt9yEYkgWgUURRFCu7BKoiQPG3YDy2LDhnsAO4DBXl8WjI0N9vg64xnPrburzjn/PJyq7uqZscGWkpWiHKnVVdVV5e/7zve/nDOG/x8/36Gu9MEXeucUjQRXKc38gnIPqKBws0BRlApElBbAOXGCWCfE2GRn2ejHndAXKnvoa3tPV38uBLavmx85Ub8VBtzRFPGrQRgEzZGiVBAUIIDDHzgBI2AcVBLFWFVIjJXxijxjjLwI/OM3DvRV/tcI7Oid+5uiw9/taFW3thQ1xVAINFgLFpAUtBNPRKgfZ9/GQSWG8Yrj/JjsFJM89dsfnv5eevv/DIEdPbOvFx091taiN7Y1qbBY8A8659XOg3bir0l2nrsntRUosAIVA6Pj2OFR95Yx5T++/+P+3ZdLIPhc8OsX3FuIgn/rbAtXdbaiw8CDs+mnAVwefO03hSiFU8qfo3CicCiUVhQjpXWgFxmn7729vfnsjvOje7mM2bgkgedWz97W2ho9NadDNzUXQVxd1Qxg5nlx4FT6GyCiPEFrMXEVmxhskmASg00MxhhMYjHGUAiFqFSIkOArNxcL5f+4ML7ri5K4KIHnVs/+w2lt0d93tWsCXQeW2aUGXiaQEbDGYOIYG1excRWTJDXA1liMtVhrPSljSIzFmgStHYEq3L6hWIhfGSnvTLW5fAIvrp+3taW19GRXuyJQkz0+6VsUVgRrLEmljIljnLNYJ1gnOFFYvG1Epd+plSx+powVxBk0Bu305t4oHHh9LN79eSQmEXjxxq5VQVT4/uwO3RSqnM/J+7pRfZsYTFzFVCsecH6mnM9Q2Tuy65Y0jvCB7VBYCyjQgaASNi7RvP1e1X7GJewUTrzgwuLfTW8JOkMtJDa9lp8B4OVhzXHVyuIgYQNDmKSKE6+0/260Wkb+uAnYozsoFkKui8/T7pJUiPQ5PGEURE26aV4S/Q1UNwMXLjYTDTOwo3fuH01rib7Z3gzWTfB6qtiTgyXOrryNqzduoX39Jg6dPc+cwb40u0xIrSlwC3yUhLw5r5eVW77Cqjt+hbGF1zL+8T6KJm54LstwOoBA9JxVoW7aWU5eB5JLEtjR2zVbgsJjM9v0bJVaR3K2MQ6+N1RC92zm1ltvZe3ataxYsYIFN93G+8f66DhzFCveCtkzWar92IS8u/gmNt11N+vXr2fVqlVcd8ONlOcv5+Q7bxIl1Ukp2AJKg1ToDpS88Unizkw1CzUCvzan/evTpxV+rymaIq87eHUkoP+6X+SWW25h9erVdHd309raSmtrK903bOC9I5/RfvoT72+VzqCCQ3HIe4vWs/HOu+jt7eWqq66io6ODpqYmFixZxnDLdEbefrmWmiUlLuILXoBqN7FceD82/wVM6p80wPM9szsLod5ailQduEtflFrp00IH119/PVdffTWzZs2iUCh4BYKAGTNmcMeDD3F07Z0+ozjfA30Uh+xe4pXv6elh6dKlNDU1obVGa00URay/85drQmUzZnPxQ0ExO9RfXheFVzNFzGqAsgvnRFGwKQrEezH3kuyFy8OYjo4O2tvba+CVUiilaiS2PPgQn97gSRw2BXYvXMfGO7fQ09PDsmXLauCV8h2M1pqk/8xF07TPSkJbMVjRpPUKoIUJ7U8A8OvdLb/UXIq+Woq8cvkgzF7YJRX6hsvMXnsTra2tBEFQA6KUQmvtbdF7M7s+Pc3xOSv40qbNrF27dkrwSikqQ+d59Vv3M3buTD1Np+izZhBAjOJCYvsOJvZ9YCT3kydw34K2J9pbg4UqbQUaqq2AKIUpV2g/eZijQ6N0rlxLqVSaBEhrTbFYZGnvBpZdcy2LFy9m4cKFNDc3o7VumLXqhUFe2LaV/oM/rXevItg0TLNgBsDBNMvcNyrJ08AgPsYh85RT4TVaNabOegpVtd7FAdP/84e8I3DT/X/CjBkzCMOwgUShUGD69Om0tbURBAFhGE6p/I4/+AbnDuytZzpXr1UZeEnBo4WSUrOA6UCRXDBrPNgiE6puFlQGfANmLVYEQZj2xg/Z9Z3HGBgYwFpbUzUDGYYhpVKJQqEwCXz1wiDbt23l7IE9ucZQakQyG0mu1Dv/sAa60jiggYCgg0zxbAVl0izkjCWJYx8bzs+SOKHp1R+w67t/y9DQEMaYBpAXO06Gh9ieKo9LWwjxiUOyNJpZCKmdK0ChFNAKRJMIOEFZyVlIBJe+wFqHtRYnCtOQ5oTope/zwuOPMTQ01DATU4F3ScLTv/M1zu77wL83H2tStw6kJBzozEb1eNBMyEIZgdQykhaRtBo6wSSmsQnLTfEnpsChoTH6+/trBDLA2ciIFIpFgpU31upKpjA58IKfXURQ6XUlDagnrSA9ASdiaz2MeBtlaicGmy1OcgQOm5D3l/Ry7boNRFFEEAQNgPMzkIrIPd/6M+ymL2MkZw/JKZzahdy17Lwe4lPMgHHifO9e93l2bMTVjjOvHjYhe5euZ/Ndd7NmzRq6u7sbslF+FvJEmpub+fqfP4zcdk99dVebUY9YUuuo9FM/FqYaPohFTGIbPVmLBSu1DtEJHDEhe5auY9OWu+jp6WH58uW0tLTUss2l4iAMQ2bOnMl9f/Vt3KZ76nle6p9sa6YOjlxzdBEC1SQ5Fpv6vXkSWdCKwBEbsneZV35ie5BXXpybVKmz7yAIaiTYfA8iCp16XuEVD6QOXqXBUbb2Qo5ubQQA61pLhbaoeHdUaKzE4vDLQ4FTJuC9VPne3t5J4DO1K0OD/Pj3f4PTfX10XrOqoRbke6empiaWb/gF9h86BMeOgNRbY10jIAQKTAJvlqsvHbHuIHAUv8Cpz8CphJ8mxsdAVsxq2SIlc6A0g3W33MqaNWsuDn7wPM8/cC9nP3iXD594lB99+y9rxW7iCIKArq4uvvqnD3nVqQe0EkE5IRTQzp8fc3ICGAXiSRYarYwfHxge31c1umERU6uUDppLRebPn8+8efOmBF8eHGD7N7fSv28P4gRnHcNP/zPPP/pIQ5qdOBMzOjvR1G0T4K0UpOBEYCBxJ4ed9APngPFJBP5pYPxE39Doc5Vqo+rZBpR1worhM4wPnKuly4nKv7jtPgb27605VKW5fuzf/5Xtjz7CwMAAxpiGWVBKceBf/iHN+T4OgvSjUnDOwMHE7Dvl3Cl8I9ewl1pD014Kh7vDaEtLKWjPNmYFEGNw1lFwlvJH+1ErVjNr7tyatyuD53nhga2c27fH5+2sEKZKKoH4Z/v5dHCI+Tf0NLTVu7/zOG8//Be+UKXBrFPgWkChOFM2516oxC8Pw2HgCDDExHYa4HDFjK1tipa0FaKeMEwrJeCcwyUGlKJQLXP63beJp8+irbOTkWNHeO3BbQ3KZ6lwYiWND+7j6OkzzFi6HG0S9jz1BDsfycCDRggmWKmawP5Kdffb1r0DHAI+mzgD+apWABY/vGj2j7s7SisKkd8mEWuIR0YRperxketZak1XTvk8GdJnSDtOLbl/uEa2rnxmnaqFvrI5+ddj5e/i1X8Hn4Eadify2yoC2GbcyMKgeGchCgKlBJzCWYNzDkl3HGrAsqqTu6ZzyjdU0FTZTHF/b131WvAq//tI1dlnK5VnTjn5NFX/EyYE8EQCAOZQ1ZydEwYtXUGpNwh9G26deBuh6n1Jlu4mvlHn+hkkbYUbwWcWyVJn9nt2PprAG5XqT15L7N5U9YNAP5faVkmHA5IPxivHukQ6u4JoVRhplMITSMHrtM1oaLQUKEUto2j8eXZdq9Tfuk5Gq3rRyoCMxMKb5eorz8TJLuAksB84zhRbKlMRAL/ejPeUq5/MENrmFIorwygEcdjEL1wkBa/SVJPNgk6FV6LqlsqUT0nojKhK2wfl17UCDMfCW5XqKz+Ik7eAM8ABvP8bFvKfR0Dw1a6yt1I9Og1VmEmwMggijYv96idTl7xd6gGZt0W+nw9q9/hPmBIqWxiOxb5WiX/ybDXZBZzF2+ZD4DwX2Re9GIEMUhUY21+uHh+Ok4FZKljYHBTaxRpyvVutZ88asSyz5P3dcC5CoJW3oYPxGPoq5uSz5cqPXk/MwVT5g8DPgAFyOxCXQ4CUdRUYPZGY/jdGxw60iFIFp1tLQlveEhnobGQq17xOzvMorBWqRjhWlpO7q/GuJ8vV7aecnMF7/gBe+QH8nsIlxxf5I18AdAALgOVtWi+9vRRtXBboa7qLwRKtNUEAgfa+zi9aM3s58QukxADO0RfbYx8n7vBLcbxnRGQUX1378JX2s/T8kspfDgHwApaAmSmRBR1aLVoQBIs6lZ75pVJwc4cOupTWStLArC9WfPUYNvbcm7Hd2e/syAnrBi6IDAPDwGngBD7T9ANlLuH5KyWQjRBoTonMBbqBTvxeTQt+00lf5NnMkuP4tngQb5mTeLuM8QUsM3FcyX81yGKyBWgH2vAWm5UeT9pBTofFK34OD34YvzAZxwOfMk1+ETBXOvIFtEh9BrLEkx9Zs5HNQIX6n86uCPj/mfHfVIkkWaW3Po4AAAAASUVORK5CYII=";
        /// <summary>
        /// Backing field for Repository. StartExportFunc sets it from the export arguments before
        /// any report code runs, and every helper reads the repository through it.
        /// </summary>
        WARepository m_repo;
        /// <summary>
        /// Backing field for RepositoryName. It is copied from the repository at start and
        /// HTML-encoded into the report's subheader.
        /// </summary>
        string m_repo_S;
        int m_entryID;
        /// <summary>
        /// Document ids in the order ExtractDocuments finds them. No duplicate check is made, so a
        /// document reached twice, for example listed directly and also inside a listed folder,
        /// gets two sections or two sets of rows.
        /// </summary>
        List<int> m_entryIdList;
        public ExportDigSignValidationReportEntry(WARepository repo, Util.Token token)
            : base(repo, token)
        {
            m_entryIdList = new List<int>();
        }
        public WARepository Repository { get { return m_repo; } set { m_repo = value; } }
        public string RepositoryName { get { return m_repo_S; } set { m_repo_S = value; } }
        public int EntryID { get { return m_entryID; } set { m_entryID = value; } }

        /// <summary>
        /// Writes the whole string into a MemoryStream as UTF-16 (Encoding.Unicode) and returns the
        /// stream ready to read. The writer is flushed but not disposed, because disposing it would
        /// also close the returned stream.
        /// </summary>
        public Stream GenerateStreamFromString(string s)
        {
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream, Encoding.Unicode);
            writer.Write(s);
            writer.Flush();
            // Rewinds the stream to the start. Without this, the caller's CopyTo would start at
            // the end and copy nothing.
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Runs the whole export inside one worker task and records every outcome in Status. On
        /// success the state ends as EXPORTED; on cancellation or any exception it ends as FAILED.
        /// </summary>
        protected override void StartExportFunc(SingleExportEntryArgs arguments)
        {
            // The worker task scope covers every step below, including the catch block, so it is
            // released only after the final state has been saved.
            using (new WAWorkerTask("ExportDigSignValidationReport", m_aspSessionId, Token, 30))
            {
                try
                {
                    // Marks the export as running and persists it before any slow work, so a
                    // caller polling the state sees progress right away.
                    this.Status.State = ExportState.EXPORTING;
                    SaveState();
                    string[] Ids = arguments.Ids;
                    this.Repository = arguments.WARepository;
                    ISessionLocale locale = this.Repository.SessionAdapter.GetSessionLocale();
                    this.RepositoryName = this.Repository.Name;
                    String reportFormat = arguments.ReportFormat;
                    
                    // When auditing of viewed document certification requires a reason, this
                    // blocks until one is supplied, before any signature data is read.
                    if(NeedsAuditReason(this.Repository, AuditClasses.DocumentCertification, Obnevio.RepositoryAccess.Audit.AuditEventType.DocumentCertificationViewed))
                    {
                        WaitOnAuditReason(this.Repository);
                    }

                    // Checked after the possible wait for an audit reason, so a cancel during that
                    // wait stops the export before any file is produced. Cancellation is recorded
                    // as FAILED.
                    if (IsCanceled())
                    {
                        this.Status.State = ExportState.FAILED;
                        SaveState();
                        return;
                    }

                    // Rights are checked for the full id list at once. A refusal throws, and the
                    // catch below turns it into a FAILED state with the message.
                    if (!Security.SecurityUtil.CalculateAllowExport(this.Repository, Ids))
                    {
                        throw new Exception(Resources.StringTable.GetString("NO_EXPORT_RIGHTS_EXCEPTION"));
                    }
                    // The format match is exact and case-sensitive: only "HTML", "CSV" or "EXCEL"
                    // are accepted, and any other value, such as "html", throws the not-supported
                    // exception.
                    if (reportFormat == "HTML")
                    {
                        this.m_name = Resources.StringTable.GetString("DIGITAL_SIGNATURE_VALIDATION_REPORT") + ".html";
                        this.Extension = "html";
                        this.MimeType = "text/html";
                    }
                    else if (reportFormat == "CSV")
                    {
                        this.m_name = Resources.StringTable.GetString("DIGITAL_SIGNATURE_VALIDATION_REPORT") + ".csv";
                        this.Extension = "csv";
                        this.MimeType = "text/csv";
                    }
                    else if (reportFormat == "EXCEL")
                    {
                        this.m_name = Resources.StringTable.GetString("DIGITAL_SIGNATURE_VALIDATION_REPORT") + ".xlsx";
                        this.Extension = "xlsx";
                        this.MimeType = "application/vnd.ms-excel";
                    }
                    else
                    {
                        throw new Exception(Resources.StringTable.GetString("THIS_IS_NOT_SUPPORTED"));
                    }

                    // Stores the chosen format in the user's settings under the report-format key.
                    this.Repository.SettingsCache.GetUserSettings(this.Repository, true)["[Settings]DigitalSignatureReportFormat"] = reportFormat;

                    // The session id and token make the temporary file name unique per export. For
                    // example, a CSV export gets a name of the form
                    // validationReport_<session>_<token>.csv under the Exports folder of the temp
                    // directory.
                    string filePath = Path.Combine(WAConfigHelper.GetTempDirectoryPath(), "Exports", "validationReport_" + this.Repository.SafeSessionID + "_" + this.Token + "." + this.Extension);
                    // HTML is built in memory as a single string, then written through
                    // GenerateStreamFromString, so the file on disk is UTF-16.
                    if (reportFormat == "HTML")
                    {
                        string content = GetHTMLReport(Ids, locale);
                        using (Stream generatedStream = GenerateStreamFromString(content))
                        {
                            using (FileStream fileStream = File.Open(filePath, FileMode.Create))
                            {
                                generatedStream.CopyTo(fileStream);
                            }
                        }
                    }
                    else if (reportFormat == "CSV" || reportFormat == "EXCEL")
                    {
                        // Both delimited formats share the same headers and rows; only the writer
                        // differs.
                        List<string> headers = null;
                        List<List<string>> rowData = null;
                        GetDelimitedReportRows(Ids, locale, out headers, out rowData);
                        if (reportFormat == "CSV")
                        {
                            // The "CSV" output uses a tab as separator. Headers and cells are
                            // joined with it and each line ends with "\n". For example, headers
                            // Path and Id with one row x and 7 produce "Path\tId\nx\t7\n".
                            string sepChar = "\t";
                            string result = "";
                            for (int iHeader = 0; iHeader < headers.Count; iHeader++)
                            {
                                if (iHeader > 0)
                                {
                                    result += sepChar;
                                }
                                // Every header and cell passes through GetEscapedString, so a
                                // value holding a tab, quote or line break stays a single quoted
                                // field.
                                result += GetEscapedString(headers[iHeader], sepChar);
                            }
                            result += "\n";

                            for (int iRow = 0; iRow < rowData.Count; iRow++)
                            {
                                for (int iCol = 0; iCol < rowData[iRow].Count; iCol++)
                                {
                                    if (iCol > 0)
                                    {
                                        result += sepChar;
                                    }
                                    result += GetEscapedString(rowData[iRow][iCol], sepChar);
                                }
                                result += "\n";
                            }

                            // The text is written through GenerateStreamFromString, so this file
                            // is UTF-16 as well. FileMode.Create overwrites any earlier file with
                            // the same path.
                            using (Stream generatedStream = GenerateStreamFromString(result))
                            {
                                using (FileStream fileStream = File.Open(filePath, FileMode.Create))
                                {
                                    generatedStream.CopyTo(fileStream);
                                }
                            }
                        }
                        else
                        {
                            // The workbook has one sheet with bold column headings and one row per
                            // signature. Every value goes in as the string built for the delimited
                            // report.
                            var workbookDefinition = new OpenXmlPowerTools.WorkbookDfn
                            {
                                Worksheets = new[]
                                {
                                    new OpenXmlPowerTools.WorksheetDfn
                                    {
                                        Name = "Digital Signature Report",
                                        ColumnHeadings = headers.Select(header => new OpenXmlPowerTools.CellDfn
                                        {
                                            Value = header,
                                            Bold = true
                                        }),
                                        Rows = rowData.Select(row => new OpenXmlPowerTools.RowDfn
                                        {
                                            Cells = row.Select(val => new OpenXmlPowerTools.CellDfn
                                            {
                                                Value = val
                                            })
                                        })
                                    }
                                }
                            };
                            // The spreadsheet library writes straight to filePath, so no
                            // intermediate stream is used.
                            OpenXmlPowerTools.SpreadsheetWriter.Write(filePath, workbookDefinition);
                        }
                    }

                    // The data store takes the finished file before the state becomes EXPORTED.
                    // This ensures a client that sees EXPORTED can fetch the contents.
                    DataStore.SetFileContents(this, filePath);
                    this.Status.State = ExportState.EXPORTED;
                    SaveState();
                }
                catch (Exception exc)
                {
                    // Any failure, including missing rights, an unsupported format or a repository
                    // error, ends here. The standardized message is kept for the client and
                    // nothing is rethrown.
                    this.Status.State = ExportState.FAILED;
                    this.Status.FailMsg = ErrorHandler.Standardize(exc).Message;

                    SaveState();
                }
            }
        }

        /// <summary>
        /// Builds the complete HTML document. Progress runs from 0 to 20 while documents are
        /// collected, then from 80 to 100 while sections are added. With 4 ids the first pass
        /// reports 5, 10, 15 and 20.
        /// </summary>
        private string GetHTMLReport(string[] ids, ISessionLocale locale)
        {
            var result = new StringBuilder();
            result.AppendLine("<!DOCTYPE HTML PUBLIC '-//W3C//DTD HTML 4.0 Transitional//EN'>");
            result.AppendLine("<html><head><meta http-equiv='Content-Type' content='text/html;charset=UTF-8'>");
            result.AppendFormat("<title>{0}</title>\n", Resources.StringTable.GetString("DIGITAL_SIGNATURE_VALIDATION_REPORT"));
            result.AppendLine("<style type='text/css'>body { background-color: #ffffff; margin: 30}.docheader { background-color: #F2EBEB; font-family:arial, helvetica; font-size:24px; font-weight:bold}.mainheader { background-color: #FFFFFF; font-family:arial, helvetica; font-size:28px; font-weight:bold}.subheader { background-color: #FFFFFF; font-family:arial, helvetica; font-size:16px;}.SignatureImage {position: relative; vertical-align:top; width:210px}.content tr td:first-child {padding-right: 16px}.innerTable { border-collapse:collapse }</style></head>");
            result.AppendLine("<body>");
            result.AppendLine("<table border='0' cellpadding='3' cellspacing='0' width='100%'><tr>");
            result.AppendFormat("<td width='100%' class='mainheader'>{0}</td></tr>\n", Resources.StringTable.GetString("DIGITAL_SIGNATURE_VALIDATION_REPORT"));
            result.AppendLine("</table><br>");
            result.AppendLine("<table border='0' cellpadding='3' cellspacing='0' width='1%'>");
            result.AppendFormat("<tr><td nowrap width='100%' class='subheader'>{0}:  {1}</td></tr>\n", Resources.StringTable.GetString("REPOSITORY"), System.Web.HttpUtility.HtmlEncode(RepositoryName));
            result.AppendLine("</table><br>");


            // Each requested id is opened, following shortcuts, and expanded into document ids in
            // m_entryIdList before any section is written.
            for (int i = 0; i < ids.Length; i++)
            {
                int entryId = -1;
                // When parsing fails, TryParse overwrites the -1 with 0, so 0 is the id passed to
                // GetEntry.
                Int32.TryParse(ids[i], out entryId);
                EntryInfo entry = Repository.OpenEntries.GetEntry(entryId, OpenOption.UseCached, ShortcutOption.FollowShortcut);

                ExtractDocuments(entry, locale);
                // Integer division truncates. With 3 ids the values are 6, 13 and 20.
                Status.Completion = (20 * (i + 1)) / ids.Length;
                SaveState();
            }


            // With no documents collected the loop body never runs, so the division by Count is
            // never reached with zero.
            for (int i = 0; i < m_entryIdList.Count; i++)
            {
                result.Append(GetHTMLSignatureSection(m_entryIdList[i]));
                // For 10 documents, the first step gives 80 + 20/10 = 82 and the last gives 100.
                Status.Completion = (80 + (20 * (i + 1)) / m_entryIdList.Count);
                SaveState();
            }

            result.AppendLine("</body></html>");

            return result.ToString();
        }

        /// <summary>
        /// Returns the HTML section for one document: a header with path, id, signature counts and
        /// validation time, followed by one block per signature. A document with no signatures
        /// yields an empty string, so it leaves no trace in the report.
        /// </summary>
        private string GetHTMLSignatureSection(int entryId)
        {
            StringBuilder sb = new StringBuilder();

            DocumentInfo document = (DocumentInfo)Repository.OpenEntries.GetEntry(entryId, OpenOption.UseCached, ShortcutOption.FollowShortcut);
            DocumentSignatureInfoCollection signatures = document.GetSignatures();

            // Signatures are checked against the latest version only when the document is under
            // version control.
            bool compareToLatestVersion = true;
            if (!document.IsUnderVersionControl)
            {
                compareToLatestVersion = false;
            }
            DocumentManifestCollection docManifests = null;
            int validSigs = 0;
            int invalidSigs = 0;
            foreach (DocumentSignatureInfo sig in signatures)
            {
                // The manifest is fetched once, on the first signature. This way unsigned
                // documents never cost a manifest request.
                if (docManifests == null)
                {
                    docManifests = new DocumentManifestCollection();
                    docManifests.Add(new DocumentManifest()
                    {
                        Data = DocumentSignature.GetManifest(document.Id, null, Repository.Session),
                        DocumentVersion = 0,
                        EntryId = entryId
                    });
                }
                // This counting pass passes no manifest collection, unlike the per-signature
                // rendering below, which passes docManifests.
                SignatureStatus status = WACertificateInfo.GetSignatureStatus(sig, null, this.Repository, false, compareToLatestVersion);
                if (status.Status == (int)VerificationStatus.Success)
                {
                    validSigs++;
                }
                else
                {
                    invalidSigs++;
                }
            }
            // Both counts are zero only when the document has no signatures at all.
            if (validSigs == 0 && invalidSigs == 0)
            {
                return "";
            }

            sb.AppendLine("<table border='0' cellpadding='3' cellspacing='0' width='100%'>");
            sb.AppendFormat("<tr><td width='100%' class='docheader'>{0}</td></tr>\n", System.Web.HttpUtility.HtmlEncode(document.Name));
            sb.AppendLine("</table><table class=\"content\">");
            sb.AppendFormat("<tr><td nowrap><b>{0}</b> </td><td>{1}</td></tr>\n", Resources.StringTable.GetString("PATH"), System.Web.HttpUtility.HtmlEncode(document.Path));
            sb.AppendFormat("<tr><td nowrap><b>{0}</b> </td><td>{1}</td></tr>\n", Resources.StringTable.GetString("DOCUMENT_ID"), document.Id);
            sb.AppendFormat("<tr><td nowrap><b>{0}</b> </td><td>{1}</td></tr>\n", Resources.StringTable.GetString("VALID_SIGNATURES"), validSigs.ToString());
            sb.AppendFormat("<tr><td nowrap><b>{0}</b> </td><td>{1}</td></tr>\n", Resources.StringTable.GetString("INVALID_SIGNATURES"), invalidSigs.ToString());
            // The validation time is the server's current time when this section is built,
            // formatted for the session locale, so sections built later can show later times.
            sb.AppendFormat("<tr><td nowrap><b>{0}</b> </td><td>{1}</td></tr>\n", Resources.StringTable.GetString("VALIDATION_TIME_PROMPT"), DateTimeUtil.GetShortDateTimeString(DateTime.Now, Repository.SessionAdapter.GetSessionLocale()));
            // Opens the indented table that holds every signature block, starting with a
            // horizontal rule.
            sb.AppendLine("</table><dl><dd><table><tr><td colspan=3><hr width='100%'></td></tr>");

            foreach (DocumentSignatureInfo sig in signatures)
            {
                sb.Append(GetHTMLSignatureContent(sig, docManifests, compareToLatestVersion));
                // Compares each signature with the collection's last item, so a rule is placed
                // between blocks but not after the final one.
                if (!sig.Equals(signatures.Last()))
                {
                    sb.AppendLine("<tr><td colspan=3><hr width='100%'></td></tr>");
                }
            }

            sb.AppendLine("</table></dd></dl>");

            return sb.ToString();
        }

        /// <summary>
        /// Returns one table row for a signature: the scaled image with a validity badge on the
        /// left and a detail table on the right. The detail table holds the signer, the localized
        /// time, the reason, the version, countersignature lists, the thumbprint and, for an
        /// invalid signature, the validation message.
        /// </summary>
        private string GetHTMLSignatureContent(DocumentSignatureInfo sig, DocumentManifestCollection docManifests, bool compareToLatestVersion)
        {
            StringBuilder sb = new StringBuilder();
            SignatureStatus status = WACertificateInfo.GetSignatureStatus(sig, docManifests, Repository, false, compareToLatestVersion);
            bool isValid = status.Status == (int)VerificationStatus.Success;
            string version = "";
            // Versions below 1 leave the string empty, which hides the signed-version row.
            if (sig.Version >= 1) { version = sig.Version.ToString(); }
            string noImageText = Resources.StringTable.GetString("NO_IMAGE");
            // A null or zero-length image counts as no image. A generated placeholder bitmap
            // labelled with the localized no-image text is used instead.
            bool hasImage = sig.Image != null && sig.Image.Length != 0;
            byte[] imgRawData = hasImage ? sig.Image : Imaging.NoSignatureImageHandler.GetNoImageBitmapBytes(noImageText, false);
            int imgEffHeight, imgEffWidth;
            // The out parameters come back height first, then width. An image that cannot be
            // decoded keeps the full 192 by 96 box.
            GetEffectiveWidthHeight(imgRawData, out imgEffHeight, out imgEffWidth);
            string imgB64 = Convert.ToBase64String(imgRawData);
            // The image bytes are embedded as a data URI, so the report file needs no separate
            // image files.
            string imgSrc = string.Format("data:image/png;base64,{0}", imgB64);
            string validIconSrc = isValid ? VALID_ICON_SRC : INVALID_ICON_SRC;
            string signedByUser = Resources.StringTable.GetString("UNKNOWN_SIGNER");
            // The inner catch swallows a failed certificate lookup, leaving the unknown-signer
            // text. The outer catch logs anything else thrown while reading the name.
            try
            {
                WACertificateInfo certInfo = null;
                try
                {
                    certInfo = WACertificateInfo.GetCertificateInfo(sig, Repository);
                }
                catch (Exception)
                {
                }
                if (certInfo != null && !string.IsNullOrEmpty(certInfo.IssuedToName))
                {
                    // The name is HTML-encoded once here because it is placed both in the image's
                    // alt attribute and in the signed-by cell.
                    signedByUser = System.Web.HttpUtility.HtmlEncode(certInfo.IssuedToName);
                }
            }
            catch (Exception e)
            {
                Logger.LogInformationalException(e);
            }

            // Two lists are gathered: the signatures that countersign this one, and the signatures
            // this one countersigns. Both are sorted newest first.
            List<CounterSignInfo> counterSignedByInfo = GetCounterSignedByInfo(sig);
            List<CounterSignInfo> counterSignsInfo = GetCounterSignsInfo(sig);

            ISessionLocale locale = Repository.SessionAdapter.GetSessionLocale();

            sb.AppendLine("<tr><td><table>");
            // The argument order is width, height, source, alt text and then border. The border is
            // 1 only for a real signature image and 0 for the placeholder.
            sb.AppendFormat("<tr><td class='SignatureImage'><img align='left' border={4} width={0} height={1} src='{2}' alt='{3}'>\n", imgEffWidth, imgEffHeight, imgSrc, signedByUser, hasImage ? "1" : "0");
            // The badge is absolutely positioned 8px left of the image and 18px above its bottom
            // edge. For a 96px-high image, top is 78, so the 24px badge overlaps the lower-left
            // corner and reaches 6px below it.
            sb.AppendFormat("<img style='position: absolute; width: 24px; height: 24px; left:{0}px; top:{1}px' src='{2}'>\n", -8, imgEffHeight - 18, validIconSrc);
            sb.AppendLine("</td><td><table class=\"content\">");
            sb.AppendFormat("<tr><td nowrap><b>{0}</b> </td><td>{1}</td></tr>\n", Resources.StringTable.GetString("SIGNED_BY"), signedByUser);
            sb.AppendFormat("<tr><td nowrap><b>{0}</b> </td><td>{1}</td></tr>\n", Resources.StringTable.GetString("SIGNED_DATE_TIME_PROMPT"),
                DateTimeUtil.GetShortDateLongTimeString(locale.ToLocalTime(sig.Timestamp), locale));
            sb.AppendFormat("<tr><td nowrap><b>{0}</b> </td><td>{1}</td></tr>\n", Resources.StringTable.GetString("REASON_PROMPT"), System.Web.HttpUtility.HtmlEncode(sig.Comments));
            if (!string.IsNullOrEmpty(version))
            {
                sb.AppendFormat("<tr><td nowrap><b>{0}</b> </td><td>{1}</td></tr>\n", Resources.StringTable.GetString("SIGNED_VERSION_PROMPT"), version);
            }

            // The countersignature table is added only when the list is non-empty. Each entry's
            // name and time are HTML-encoded here.
            if (counterSignsInfo.Count > 0)
            {
                StringBuilder counterSignaturesStr = new StringBuilder();
                counterSignaturesStr.AppendLine("<table class=\"content innerTable\">");
                foreach (CounterSignInfo csInfo in counterSignsInfo)
                {
                    counterSignaturesStr.AppendFormat("<tr><td>{0}</td><td>{1}</td></tr>\n", System.Web.HttpUtility.HtmlEncode(csInfo.SignedByUser), System.Web.HttpUtility.HtmlEncode(csInfo.SignedDateTime));
                }
                counterSignaturesStr.AppendLine("</table>");
                sb.AppendFormat("<tr><td nowrap valign=\"top\"><b>{0}</b></td><td valign=\"top\">{1}</td></tr>\n", Resources.StringTable.GetString("COUNTERSIGNATURES"), counterSignaturesStr.ToString());

            }

            if (counterSignedByInfo.Count > 0)
            {
                StringBuilder counterSignedByStr = new StringBuilder();
                counterSignedByStr.AppendLine("<table class=\"content innerTable\">");
                foreach (CounterSignInfo csInfo in counterSignedByInfo)
                {
                    counterSignedByStr.AppendFormat("<tr><td>{0}</td><td>{1}</td></tr>\n", System.Web.HttpUtility.HtmlEncode(csInfo.SignedByUser), System.Web.HttpUtility.HtmlEncode(csInfo.SignedDateTime));
                }
                counterSignedByStr.AppendLine("</table>");
                sb.AppendFormat("<tr><td nowrap valign=\"top\"><b>{0}</b></td><td valign=\"top\">{1}</td></tr>\n", Resources.StringTable.GetString("SIGNATURES_COUNTERSIGNED_BY_PROMPT"), counterSignedByStr.ToString());
            }

            sb.AppendFormat("<tr><td nowrap><b>{0}</b> </td><td>{1}</td></tr>\n", Resources.StringTable.GetString("THUMBPRINT_PROMPT"), System.Web.HttpUtility.HtmlEncode(sig.SigningCertificateThumbprint));

            // The validation message is shown in a highlighted colour only for signatures whose
            // status is not Success.
            if (!isValid)
            {
                sb.AppendFormat("<tr><td nowrap><b>{0}</b></td><td><font color='#A03219'>{1}</font></td></tr>\n", Resources.StringTable.GetString("INVALID_REASON_PROMPT"), System.Web.HttpUtility.HtmlEncode(status.ValidationMessage));
            }
            sb.AppendLine("</table></td></tr></table></td></tr>");
            return sb.ToString();
        }

        /// <summary>
        /// One entry of a countersignature list: the signer name and localized time as display
        /// strings, plus the signature's id and version.
        /// </summary>
        private class CounterSignInfo
        {
            public string SignedByUser { get; set; }
            public string SignedDateTime { get; set; }
            public int SignedVersion { get; set; }
            public int SignatureID { get; set; }
        }
        /// <summary>
        /// Lists the signatures returned by GetCounterSignatures for the given signature, newest
        /// first. A failed certificate lookup or an empty name falls back to the unknown-signer
        /// text. Names are left unencoded because the HTML caller encodes them.
        /// </summary>
        private List<CounterSignInfo> GetCounterSignedByInfo(DocumentSignatureInfo retsig)
        {
            IOrderedEnumerable<DocumentSignatureInfo> orderedSet = retsig.GetCounterSignatures().OrderByDescending(sig2 => sig2.Timestamp);
            List<CounterSignInfo> retInfo = new List<CounterSignInfo>();

            foreach (DocumentSignatureInfo xSigned in orderedSet)
            {
                WACertificateInfo certInfo = null;
                CounterSignInfo myInfo = new CounterSignInfo();
                try
                {
                    certInfo = WACertificateInfo.GetCertificateInfo(xSigned, this.Repository);
                }
                catch
                {
                }
                // The session locale is read for every entry. Time is converted to local time and
                // then formatted with a short date and a long time.
                var locale = Repository.SessionAdapter.GetSessionLocale();
                myInfo.SignedByUser = (certInfo == null || string.IsNullOrEmpty(certInfo.IssuedToName)) ? Resources.StringTable.GetString("UNKNOWN_SIGNER") : certInfo.IssuedToName;
                myInfo.SignatureID = xSigned.Id;
                myInfo.SignedDateTime = DateTimeUtil.GetShortDateLongTimeString(locale.ToLocalTime(xSigned.Timestamp), locale);
                myInfo.SignedVersion = xSigned.Version;
                retInfo.Add(myInfo);
            }
            return retInfo;
        }

        /// <summary>
        /// Same construction as GetCounterSignedByInfo, but over the given signature's
        /// TargetSignatures, again newest first. Here the locale is read once before the loop.
        /// </summary>
        private List<CounterSignInfo> GetCounterSignsInfo(DocumentSignatureInfo retsig)
        {
            IOrderedEnumerable<DocumentSignatureInfo> orderedSet = retsig.TargetSignatures.OrderByDescending(sig2 => sig2.Timestamp);
            List<CounterSignInfo> retInfo = new List<CounterSignInfo>();
            ISessionLocale locale = Repository.SessionAdapter.GetSessionLocale();
            foreach (DocumentSignatureInfo xSigned in orderedSet)
            {
                WACertificateInfo certInfo = null;
                CounterSignInfo myInfo = new CounterSignInfo();
                try
                {
                    certInfo = WACertificateInfo.GetCertificateInfo(xSigned, this.Repository);
                }
                catch
                {
                }
                myInfo.SignedByUser = (certInfo == null || string.IsNullOrEmpty(certInfo.IssuedToName)) ? Resources.StringTable.GetString("UNKNOWN_SIGNER") : certInfo.IssuedToName;
                myInfo.SignatureID = xSigned.Id;
                myInfo.SignedDateTime = DateTimeUtil.GetShortDateLongTimeString(locale.ToLocalTime(xSigned.Timestamp), locale);
                myInfo.SignedVersion = xSigned.Version;
                retInfo.Add(myInfo);
            }
            return retInfo;
        }

        /// <summary>
        /// Produces the nine column headers and one row per signature for the delimited and
        /// spreadsheet formats. The header order must match the value order returned by
        /// GetCSVSignatureContent. Progress runs from 0 to 50 while documents are collected and
        /// from 50 to 100 while rows are built.
        /// </summary>
        private void GetDelimitedReportRows(string[] ids, ISessionLocale locale, out List<string> headers, out List<List<string>> rowData)
        {
            headers = new List<string>();
            headers.Add(Resources.StringTable.GetString("PATH"));
            headers.Add(Resources.StringTable.GetString("DOCUMENT_ID"));
            headers.Add(Resources.StringTable.GetString("VALIDITY"));
            headers.Add(Resources.StringTable.GetString("INVALID_REASON_PROMPT"));
            headers.Add(Resources.StringTable.GetString("SIGNED_BY"));
            headers.Add(Resources.StringTable.GetString("SIGNED_DATE_TIME_PROMPT"));
            headers.Add(Resources.StringTable.GetString("REASON_PROMPT"));
            headers.Add(Resources.StringTable.GetString("THUMBPRINT_PROMPT"));
            headers.Add(Resources.StringTable.GetString("VALIDATION_TIME_PROMPT"));
            rowData = new List<List<string>>();

            for (int i = 0; i < ids.Length; i++)
            {
                int entryId = -1;
                // A non-numeric id parses to 0, which is then passed to GetEntry.
                Int32.TryParse(ids[i], out entryId);
                EntryInfo entry = Repository.OpenEntries.GetEntry(entryId, OpenOption.UseCached, ShortcutOption.FollowShortcut);

                ExtractDocuments(entry, locale);
                // With 2 ids the first pass reports 25 and then 50.
                Status.Completion = (50 * (i + 1)) / ids.Length;
                SaveState();
            }

            for (int i = 0; i < m_entryIdList.Count; i++)
            {
                rowData.AddRange(GetDelimitedSignatureSection(m_entryIdList[i]));
                // With 4 documents the steps are 62, 75, 87 and 100. An empty document list skips
                // the loop, so no division by zero happens.
                Status.Completion = (50 + (50 * (i + 1)) / m_entryIdList.Count);
                SaveState();
            }
        }

        /// <summary>
        /// Returns one row per signature of the document, so a document without signatures adds no
        /// rows. The manifest is fetched lazily on the first signature, in the same way as in the
        /// HTML section.
        /// </summary>
        private List<List<string>> GetDelimitedSignatureSection(int entryId)
        {
            List<List<string>> rowData = new List<List<string>>();
            DocumentInfo document = (DocumentInfo)Repository.OpenEntries.GetEntry(entryId, OpenOption.UseCached, ShortcutOption.FollowShortcut);
            DocumentSignatureInfoCollection signatures = document.GetSignatures();

            bool compareToLatestVersion = true;
            if (!document.IsUnderVersionControl)
            {
                compareToLatestVersion = false;
            }
            DocumentManifestCollection docManifests = null;
            foreach (DocumentSignatureInfo sig in signatures)
            {
                if (docManifests == null)
                {
                    docManifests = new DocumentManifestCollection();
                    docManifests.Add(new DocumentManifest()
                    {
                        Data = DocumentSignature.GetManifest(document.Id, null, Repository.Session),
                        DocumentVersion = 0,
                        EntryId = entryId
                    });
                }

                // Every row of this document shares the same manifest collection and the same
                // version-comparison flag.
                rowData.Add(GetCSVSignatureContent(document, sig, docManifests, compareToLatestVersion));
            }

            return rowData;
        }

        /// <summary>
        /// Builds the nine values of one row in header order: path, document id, localized yes or
        /// no, invalid reason, signer, signing time, reason, thumbprint and export time.
        /// </summary>
        private List<string> GetCSVSignatureContent(DocumentInfo doc, DocumentSignatureInfo sig, DocumentManifestCollection docManifests, bool compareToLatestVersion)
        {
            string path = doc.Path;
            string docId = doc.Id.ToString();
            SignatureStatus status = WACertificateInfo.GetSignatureStatus(sig, docManifests, Repository, false, compareToLatestVersion);
            bool isValid = status.Status == (int)VerificationStatus.Success;
            string validity = isValid ? Resources.StringTable.GetString("YES") : Resources.StringTable.GetString("NO");
            // The invalid-reason column is empty for a valid signature.
            string invalidReason = isValid ? "" : status.ValidationMessage;
            string signedByUser = Resources.StringTable.GetString("UNKNOWN_SIGNER");
            // A failed certificate lookup is swallowed, so the signer column keeps the
            // unknown-signer text. Other errors are logged.
            try
            {
                WACertificateInfo certInfo = null;
                try
                {
                    certInfo = WACertificateInfo.GetCertificateInfo(sig, Repository);
                }
                catch (Exception)
                {
                }
                if (certInfo != null && !string.IsNullOrEmpty(certInfo.IssuedToName))
                {
                    signedByUser = System.Web.HttpUtility.HtmlEncode(certInfo.IssuedToName);
                }
            }
            catch (Exception e)
            {
                Logger.LogInformationalException(e);
            }
            ISessionLocale locale = Repository.SessionAdapter.GetSessionLocale();
            string timestamp = DateTimeUtil.GetShortDateLongTimeString(locale.ToLocalTime(sig.Timestamp), locale);
            string reason = sig.Comments;
            string thumbprint = sig.SigningCertificateThumbprint;
            // The export time is read separately for each row, so rows built across a minute
            // boundary can show different times.
            string exportTime = DateTimeUtil.GetShortDateTimeString(DateTime.Now, locale);

            return new List<string>() { path, docId, validity, invalidReason, signedByUser, timestamp, reason, thumbprint, exportTime };
        }

        /// <summary>
        /// A value holding the separator, a quote or a line break is quoted, with its quotes
        /// doubled, so that it stays one field of one row.
        /// </summary>
        private string GetEscapedString(string strSource, string sepChar)
        {
            // A null value is returned as null. Only values containing the separator, a quote, a
            // carriage return or a line feed are changed. For example, a"b becomes "a""b", and a
            // value with a tab is wrapped in quotes; a plain abc is returned unchanged.
            if (strSource != null && (strSource.IndexOf(sepChar) != -1 || strSource.IndexOfAny(new[] { '"', '\r', '\n' }) != -1))
            {
                strSource = strSource.Replace("\"", "\"\"");
                strSource = "\"" + strSource + "\"";
            }
            return strSource;
        }

        /// <summary>
        /// Walks an entry tree depth-first with an explicit stack, without recursion, and appends
        /// each document id found to m_entryIdList. Document rows in a folder listing are added by
        /// id without being opened. Subfolders are opened and pushed, so the last-listed subfolder
        /// is expanded first. Entry types other than document and folder are ignored.
        /// </summary>
        private void ExtractDocuments(EntryInfo entry, ISessionLocale locale)
        {
            Stack<EntryInfo> entryStack = new Stack<EntryInfo>();
            entryStack.Push(entry);

            while (entryStack.Count != 0)
            {
                EntryInfo currentEntry = entryStack.Pop();

                // A document given directly is added by its own id; it does not need a listing.
                if (currentEntry.EntryType == EntryType.Document)
                {
                    m_entryIdList.Add(currentEntry.Id);
                }
                else if (currentEntry.EntryType == EntryType.Folder)
                {
                    // The listing requests only the id and type columns, which is all the walk
                    // needs to decide whether to push or add an entry.
                    EntryListingSettings listingSettings = new EntryListingSettings();
                    listingSettings.AddColumn(SystemColumn.EntryID);
                    listingSettings.AddColumn(SystemColumn.EntryType);
                    listingSettings.EntryFilter = EntryTypeFilter.None;
                    FolderInfo currentFolder = (FolderInfo)currentEntry;

                    try
                    {
                        // The listing is disposed after each folder, even when reading a row
                        // throws.
                        using (FolderListing listing = currentFolder.OpenFolderListing(listingSettings))
                        {
                            foreach (EntryListingRow row in listing)
                            {
                                EntryType rowType = (EntryType)row[SystemColumn.EntryType];
                                int rowId = (int)row[SystemColumn.EntryID];

                                if (rowType == EntryType.Folder)
                                {
                                    EntryInfo rowEntry = Repository.OpenEntries.GetEntry(rowId, OpenOption.UseCached, ShortcutOption.FollowShortcut);
                                    entryStack.Push(rowEntry);
                                }
                                else if (rowType == EntryType.Document)
                                {
                                    m_entryIdList.Add(rowId);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.LogInformationalException(e);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the restricted minimum height and width of the captured which will have the same aspect ratio as the original
        /// </summary>
        public static KeyValuePair<int, int> GetResizedWidthHeight(int width, int height)
        {
            // Restriction on  with and height...resize till the image fits in this ratio
            if (height < MAX_HEIGHT && width < MAX_WIDTH)
            {
                // The check is strict. An image of exactly 192 wide or 96 high goes through
                // scaling, which returns the same size for a 192 by 96 image.
                return new KeyValuePair<int, int>(width, height);
            }
            // For example, a 400 by 100 image has an aspect ratio of 4.
            float aspRatio = ((float)width) / height;
            // 192 / 96 divides evenly, so the factor is exactly 2, the box's own aspect ratio.
            float scaleFactor = (MAX_WIDTH) / (MAX_HEIGHT);

            //Image is wider than (MAX_WIDTH x MAX_HEIGHT) box (longer than 2:1); Constrain the width
            if (aspRatio >= scaleFactor)
            {
                // Wider than 2:1, so the width is pinned. For 400 by 100 this gives 192 / 400 *
                // 100 = 48, so the result is 192 by 48.
                int effHeight = (int)((float)MAX_WIDTH / width * height);
                return new KeyValuePair<int, int>(MAX_WIDTH, effHeight);
            }
            // Taller than 2:1, so the height is pinned. For 100 by 200 the width becomes 96 / 200
            // * 100 = 48, so the result is 48 by 96.
            return new KeyValuePair<int, int>((int)((float)MAX_HEIGHT / height * width), MAX_HEIGHT);
        }

        /// <summary>
        /// Starts from the full 192 by 96 box and replaces it with the scaled size only when the
        /// bytes decode as an image. Null input, empty input or any decoding error leaves the box
        /// size in place.
        /// </summary>
        private static void GetEffectiveWidthHeight(byte[] imageRawData, out int effHeight, out int effWidth)
        {
            effWidth = MAX_WIDTH;
            effHeight = MAX_HEIGHT;
            try
            {
                if (imageRawData != null && imageRawData.Length != 0)
                {
                    Image refImg = Image.FromStream(new MemoryStream(imageRawData));
                    KeyValuePair<int, int> effWidthHeight = GetResizedWidthHeight(refImg.Width, refImg.Height);
                    effWidth = effWidthHeight.Key;
                    effHeight = effWidthHeight.Value;
                }
            }
            catch (Exception)
            { }
        }
    }
}
