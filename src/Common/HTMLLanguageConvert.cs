/*
 * Turns a string written in a small tag markup into a list of styled text runs for the UI to
 * render. First the tags are cut out one by one. Each tag is recorded with its position in the
 * remaining plain text, and the text between successive tag positions becomes a run. Next, opening
 * tags are paired with closing tags, innermost first, into spans that carry a style and, for size
 * and color, a number. Last, each run takes every style whose span fully covers it, so a style
 * always applies to whole runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MessageCenterUI.Common
{
    /// <summary>
    /// The style a matched tag pair applies. SIZE is the default value, so an opening tag that none
    /// of the letter checks recognise is also recorded as a size span with number 0.
    /// </summary>
    internal enum FONT_STYLE
    {
        FONT_STYLE_SIZE,
        FONT_STYLE_COLOR,
        FONT_STYLE_BOLD,
        FONT_STYLE_ITALIC,
        FONT_STYLE_UNDERLINE,
        FONT_STYLE_HYPELINK,
    };

    /// <summary>
    /// One tag as cut out of the text. pos is its index in the text after all earlier tags were
    /// removed, so it is a position in the final plain text.
    /// </summary>
    internal class TAG_ITEM
    {
        public string content = "";
        public int pos;
        public bool is_start;
        /// <summary>
        /// Marks a closing tag that is already paired, so each closing tag closes at most one
        /// opening tag.
        /// </summary>
        public bool is_matched;
    }

    /// <summary>
    /// A matched tag pair: begin and end are the plain-text positions of the opening and closing
    /// tag, and para holds the parsed size or color.
    /// </summary>
    internal class ANALYSE_ITEM
    {
        public int begin;
        public int end;
        public FONT_STYLE style;
        public string content = "";
        public int para;
    }

    /// <summary>
    /// A run of plain text between two tag positions, with begin inclusive and end exclusive.
    /// </summary>
    internal class PARAGRAPH_ITEM
    {
        public int begin;
        public int end;
        public string content = "";
    }

    /// <summary>
    /// One rendered run with its merged styles. font and color are 0 when no span sets them, and
    /// color holds 0xRRGGBB. The _begin and _end fields keep the span that set each value, so a
    /// narrower span can win over a wider one.
    /// </summary>
    public class HTML_FONT_STYLE
    {
        public int font;
        public int font_begin;
        public int font_end;
        public int color;
        public int color_begin;
        public int color_end;
        public bool bold;
        public bool italic;
        public bool underline;
        public bool hypelink;
        public int hypelink_index;
        public string content = "";
    }

    public class HTMLLanguageConvert
    {
        /// <summary>
        /// Splits src into styled runs. Supported opening tags are matched by the start of their
        /// name, f, c, b, i, u or a; any tag containing "/" counts as a closing tag. Text after the
        /// last tag, or a text without tags, is the last run.
        /// </summary>
        public static List<HTML_FONT_STYLE> GetHTMLFromString(string src)
        {
            int start_pos = 0;
            int end_pos = 0;
            List<TAG_ITEM> tag_list = new List<TAG_ITEM>();
            List<PARAGRAPH_ITEM> paragraph_list = new List<PARAGRAPH_ITEM>();
            int next_paragraph_start = 0;

            // Each pass cuts the first tag out of src, so positions found later already leave out
            // earlier tags. For example, "ab<b>cd</b>e" yields tags at 2 and 4 and the runs "ab"
            // [0,2), "cd" [2,4) and "e" [4,5).
            do
            {
                start_pos = src.IndexOf('<');
                end_pos = src.IndexOf('>');

                // The scan ends when either bracket is missing, or at the first '>' that comes
                // before the first '<'. Any markup left at that point stays in the text as plain
                // characters.
                if ( start_pos != -1 && end_pos != -1 && end_pos > start_pos)
                {
                    TAG_ITEM item = new TAG_ITEM();
                    item.pos = start_pos;
                    item.content = src.Substring(start_pos, end_pos - start_pos + 1);
                    // Any '/' anywhere in the tag makes it a closing tag, so a closing tag's name
                    // is never read.
                    item.is_start = (item.content.IndexOf('/') == -1);
                    item.is_matched = false;
                    tag_list.Add(item);

                    src = src.Remove(start_pos, end_pos - start_pos + 1);

                    // Text between the previous tag and this one becomes a run; adjacent tags at
                    // the same position add no empty run.
                    if(start_pos > next_paragraph_start)
                    {
                        PARAGRAPH_ITEM paragraph_item = new PARAGRAPH_ITEM();
                        paragraph_item.begin = next_paragraph_start;
                        paragraph_item.end = start_pos;
                        paragraph_item.content = src.Substring(next_paragraph_start, start_pos - next_paragraph_start);
                        paragraph_list.Add(paragraph_item);
                        next_paragraph_start = start_pos;
                    }
                }
            } while (start_pos != -1 && end_pos != -1 && end_pos > start_pos);

            // Text after the last tag. Input without tags becomes one run holding the whole
            // string, and empty input makes no run.
            if (src.Length > next_paragraph_start)
            {
                PARAGRAPH_ITEM paragraph_item = new PARAGRAPH_ITEM();
                paragraph_item.begin = next_paragraph_start;
                paragraph_item.end = src.Length;
                paragraph_item.content = src.Substring(next_paragraph_start);
                paragraph_list.Add(paragraph_item);
            }

            List<ANALYSE_ITEM> analyse_list = new List<ANALYSE_ITEM>();

            // Walking backward pairs each opening tag with the first unpaired closing tag after
            // it, so inner pairs are taken before the outer pairs that enclose them. For example,
            // in "<b><i>x</i></b>" the <i> takes </i>, and then <b> takes </b>.
            for ( int i = tag_list.Count() - 1; i >= 0; i--)
            {
                if(tag_list[i].is_start)
                {
                    bool is_match = false;
                    int end_match_index_src = i + 1;
                    for (; end_match_index_src < tag_list.Count(); end_match_index_src++)
                    {
                        if(!tag_list[end_match_index_src].is_start && !tag_list[end_match_index_src].is_matched)
                        {
                            is_match = true;
                            break;
                        }
                    }

                    if(!is_match)
                    {
                        // An opening tag with no closing tag left is skipped; earlier tags are
                        // still matched.
                        continue;
                    }

                    ANALYSE_ITEM analyse_item = new ANALYSE_ITEM();
                    analyse_item.begin = tag_list[i].pos;
                    analyse_item.end = tag_list[end_match_index_src].pos;
                    analyse_item.content = tag_list[i].content + "|" + tag_list[end_match_index_src].content;
                    // Letters are tried in the order f, c, b, i, u, a on the lowercased tag, and
                    // the first one found decides the style.
                    if (tag_list[i].content.ToLower().IndexOf("<f") >= 0)
                    {
                        analyse_item.style = FONT_STYLE.FONT_STYLE_SIZE;
                        String font_str = tag_list[i].content.ToLower().Replace('<', ' ');
                        font_str = font_str.Replace('>', ' ');
                        font_str = font_str.Remove(font_str.IndexOf('f'), 1).Trim();
                        // The decimal number left after removing '<', '>' and the tag's letter f
                        // is the size; e.g. "<f16>" gives 16. Other text throws and sends the
                        // caller to its plain-text fallback.
                        analyse_item.para = Convert.ToInt32(font_str);
                    }
                    else if (tag_list[i].content.ToLower().IndexOf("<c") >= 0)
                    {
                        analyse_item.style = FONT_STYLE.FONT_STYLE_COLOR;
                        String color_str = tag_list[i].content.ToLower().Replace('<', ' ');
                        color_str = color_str.Replace('>', ' ');
                        color_str = color_str.Replace('#', ' ');
                        color_str = color_str.Remove(color_str.IndexOf('c'), 1).Trim();
                        // The hex digits left after removing '<', '>', '#' and the tag's letter c
                        // are parsed; e.g. "<c#3366CC>" gives 0x3366CC. Non-hex text throws and
                        // sends the caller to its plain-text fallback.
                        analyse_item.para = Convert.ToInt32(color_str, 16);
                    }
                    else if (tag_list[i].content.ToLower().IndexOf("<b") >= 0)
                    {
                        analyse_item.style = FONT_STYLE.FONT_STYLE_BOLD;
                    }
                    else if (tag_list[i].content.ToLower().IndexOf("<i") >= 0)
                    {
                        analyse_item.style = FONT_STYLE.FONT_STYLE_ITALIC;
                    }
                    else if (tag_list[i].content.ToLower().IndexOf("<u") >= 0)
                    {
                        analyse_item.style = FONT_STYLE.FONT_STYLE_UNDERLINE;
                    }
                    else if (tag_list[i].content.ToLower().IndexOf("<a") >= 0)
                    {
                        analyse_item.style = FONT_STYLE.FONT_STYLE_HYPELINK;
                    }

                    analyse_list.Add(analyse_item);
                    tag_list[i].is_matched = true;
                    tag_list[end_match_index_src].is_matched = true;
                }
            }
            
            List<HTML_FONT_STYLE> html_font_list_merge = new List<HTML_FONT_STYLE>();

            //目前不支持跨行属性的字符串
            int hypelink_index = 0;
            // Each run becomes one result entry in text order, even when no style covers it.
            for (int k = 0; k < paragraph_list.Count(); k++)
            {
                HTML_FONT_STYLE font_style = new HTML_FONT_STYLE();
                font_style.content = paragraph_list[k].content;

                for ( int j = 0; j < analyse_list.Count; j++)
                {
                    {
                        // A span applies only if it covers the whole run: its begin is at or
                        // before the run's begin and its end at or after the run's end, both as
                        // plain-text positions.
                        if (analyse_list[j].begin <= paragraph_list[k].begin && analyse_list[j].end >= paragraph_list[k].end)
                        {
                            switch (analyse_list[j].style)
                            {
                                case FONT_STYLE.FONT_STYLE_SIZE:
                                    {
                                        // A size span that contains the one already chosen is
                                        // skipped, so among nested size spans the innermost wins
                                        // whatever order they come in; e.g.
                                        // <f20>a<f12>b</f12></f20> gives a size 20 and b size 12.
                                        // The continue moves on to the next span.
                                        if ((font_style.font_begin != 0 || font_style.font_end != 0) && (analyse_list[j].begin <= font_style.font_begin && analyse_list[j].end >= font_style.font_end))
                                        {
                                            continue;
                                        }
                                        font_style.font = analyse_list[j].para;
                                        font_style.font_begin = analyse_list[j].begin;
                                        font_style.font_end = analyse_list[j].end;
                                    }
                                    break;
                                case FONT_STYLE.FONT_STYLE_COLOR:
                                    {
                                        // Color follows the same rule, so the innermost nested
                                        // color span wins.
                                        if ((font_style.color_begin != 0 || font_style.color_end != 0) && (analyse_list[j].begin <= font_style.color_begin && analyse_list[j].end >= font_style.color_end))
                                        {
                                            continue;
                                        }
                                        font_style.color = analyse_list[j].para;
                                        font_style.color_begin = analyse_list[j].begin;
                                        font_style.color_end = analyse_list[j].end;
                                    }
                                    break;
                                case FONT_STYLE.FONT_STYLE_BOLD:
                                    font_style.bold = true;
                                    break;
                                case FONT_STYLE.FONT_STYLE_ITALIC:
                                    font_style.italic = true;
                                    break;
                                case FONT_STYLE.FONT_STYLE_UNDERLINE:
                                    font_style.underline = true;
                                    break;
                                case FONT_STYLE.FONT_STYLE_HYPELINK:
                                    font_style.hypelink = true;
                                    // Every covered run gets its own index, counted across the
                                    // whole string, so a link whose text is split by other tags
                                    // yields several indices; e.g. <a>x<b>y</b></a> gives x index
                                    // 0 and y index 1.
                                    font_style.hypelink_index = hypelink_index;
                                    hypelink_index++;
                                    break;
                            }
                        }
                    }
                }

                html_font_list_merge.Add(font_style);
            }

            return html_font_list_merge;
        }
    }
}
