/*
 * Positions an NGUI widget according to a layout kind by stretching or shifting its four anchors
 * with the per-side margins that the ScreenData singleton computed for the current screen.
 * SetWidget reads only maotype, its width, height and diffY arguments, and those ScreenData
 * margins. The margin value and type fields, which the two factory methods fill, are not read by
 * SetWidget. Every branch calls ScreenData.Instance(), so the singleton is created on first use if
 * nothing created it earlier. Only the relative and absolute parts of each anchor are written, and
 * the anchor targets stay as the widget already has them.
 */
using DG.Tweening.Core;
using UnityEngine;

public class MaoData
{
    //UI毛边类型
    public MaoType maotype;
    //UI左边距离的类型 0 代表绝对值 1代表相对值
    public int leftValue;
    //UI左边距离的类型 0 代表绝对值 1代表相对值
    public int leftType;
    //UI右边距离的类型 
    public int rightValue;
    //UI右边距离的类型 0 代表绝对值 1代表相对值
    public int rightType;
    //UI上边距离的类型
    public int topValue;
    //UI上边距离的类型 0 代表绝对值 1代表相对值
    public int topType;
    //UI下边边距离的类型
    public int bottomValue;
    //UI下边边距离的类型 0 代表绝对值 1代表相对值
    public int bottomType;

    public static MaoData getFullScreenMaoData()
    {
        // The result's maotype stays at the enum's default value, and only the margin fields are
        // set.
        MaoData mao = new MaoData();
        mao.leftType = 0;
        mao.leftValue = 0;
        mao.rightType = 1;
        mao.rightValue = 0;
        mao.topType = 0;
        mao.topValue = 0;
        mao.bottomType = 1;
        mao.bottomValue = 0;
        return mao;

    }

    /// <summary>
    /// Describes a width by height box at the top-left corner in the margin fields. As with the
    /// full-screen factory, maotype is not set.
    /// </summary>
    public static MaoData getLeftTopMaoData(int width, int height)
    {
        MaoData maoData = new MaoData();
        maoData.leftType = 0;
        maoData.leftValue = 0;
        maoData.rightType = 0;
        maoData.rightValue = width;
        maoData.topType = 0;
        maoData.topValue = 0;
        maoData.bottomType = 0;
        maoData.bottomValue = height;
        return maoData;
    }


    /// <summary>
    /// In NGUI anchors, relative 0 means the target's left or bottom edge and 1 its right or top
    /// edge, and absolute is a pixel offset from there. Each branch pins the widget to those edges
    /// and widens it by the DIFF margins. A maotype with no matching branch leaves the widget
    /// untouched.
    /// </summary>
    public void SetWidget(UIWidget widget, int width, int height, int diffX, int diffY)
    {
        // Stretches past every target edge by its margin. With DIFF_LEFT 60 the left edge sits at
        // -60 from the target's left, and DIFF_RIGHT 60 puts the right edge 60 past the target's
        // right. Negative margins pull the edges inward instead.
        if (maotype == MaoType.FULL_SCREEN)
        {
            widget.topAnchor.absolute = ScreenData.Instance().DIFF_TOP;
            widget.topAnchor.relative = 1;
            widget.bottomAnchor.absolute = -ScreenData.Instance().DIFF_BOTTOM;
            widget.bottomAnchor.relative = 0;

            widget.leftAnchor.absolute = 0 - ScreenData.Instance().DIFF_LEFT;
            widget.leftAnchor.relative = 0;
            widget.rightAnchor.absolute = ScreenData.Instance().DIFF_RIGHT;
            widget.rightAnchor.relative = 1;
        }
        else if (maotype == MaoType.TOP_LEFT)
        {
            // With all margins 0, width 200, height 100 and diffY 0, the top sits at the target's
            // top, the bottom 100 below it, the left at the target's left and the right 200 to its
            // right, which gives a 200 by 100 box in the corner. A positive diffY lowers both top
            // and bottom by that amount.
            widget.topAnchor.absolute = 0 - diffY + ScreenData.Instance().DIFF_TOP;
            widget.topAnchor.relative = 1;
            widget.bottomAnchor.absolute = -height - diffY + ScreenData.Instance().DIFF_TOP;
            widget.bottomAnchor.relative = 1;
            widget.leftAnchor.absolute = 0 - ScreenData.Instance().DIFF_LEFT;
            widget.leftAnchor.relative = 0;
            widget.rightAnchor.absolute = width - ScreenData.Instance().DIFF_LEFT;
            widget.rightAnchor.relative = 0;
        }
        else if (maotype == MaoType.TOP_RIGHT)
        {
            // Mirrors the top-left case against the right edge: the right side sits DIFF_RIGHT
            // past it, and the left side sits width pixels further left.
            widget.topAnchor.absolute = ScreenData.Instance().DIFF_TOP;
            widget.topAnchor.relative = 1;
            widget.bottomAnchor.absolute = -height + ScreenData.Instance().DIFF_TOP;
            widget.bottomAnchor.relative = 1;

            widget.leftAnchor.absolute = -width + ScreenData.Instance().DIFF_RIGHT;
            widget.leftAnchor.relative = 1;
            widget.rightAnchor.absolute = ScreenData.Instance().DIFF_RIGHT;
            widget.rightAnchor.relative = 1;
        }
        else if (maotype == MaoType.BOTTOM_LEFT)
        {
            // A box height tall, measured up from the bottom edge and shifted down by DIFF_BOTTOM
            // so it reaches into the bottom margin. The bottom-right and bottom-full cases use the
            // same vertical anchors.
            widget.topAnchor.absolute = height - ScreenData.Instance().DIFF_BOTTOM;
            widget.topAnchor.relative = 0;
            widget.bottomAnchor.absolute = 0 - ScreenData.Instance().DIFF_BOTTOM;
            widget.bottomAnchor.relative = 0;
            widget.leftAnchor.absolute = 0 - ScreenData.Instance().DIFF_LEFT;
            widget.leftAnchor.relative = 0;
            widget.rightAnchor.absolute = width - ScreenData.Instance().DIFF_LEFT;
            widget.rightAnchor.relative = 0;
        }
        else if (maotype == MaoType.BOTTOM_RIGHT)
        {
            widget.topAnchor.absolute = height - ScreenData.Instance().DIFF_BOTTOM;
            widget.topAnchor.relative = 0;
            widget.bottomAnchor.absolute = 0 - ScreenData.Instance().DIFF_BOTTOM;
            widget.bottomAnchor.relative = 0;

            widget.leftAnchor.absolute = -width + ScreenData.Instance().DIFF_RIGHT;
            widget.leftAnchor.relative = 1;
            widget.rightAnchor.absolute = ScreenData.Instance().DIFF_RIGHT;
            widget.rightAnchor.relative = 1;
        }
        else if (maotype == MaoType.TOP_FULL)
        {
            // A band height tall below the top edge that spans the full width plus both horizontal
            // margins.
            widget.topAnchor.absolute = ScreenData.Instance().DIFF_TOP;
            widget.topAnchor.relative = 1;
            widget.bottomAnchor.absolute = -height + ScreenData.Instance().DIFF_TOP;
            widget.bottomAnchor.relative = 1;

            widget.leftAnchor.absolute = 0 - ScreenData.Instance().DIFF_LEFT;
            widget.leftAnchor.relative = 0;
            widget.rightAnchor.absolute = ScreenData.Instance().DIFF_RIGHT;
            widget.rightAnchor.relative = 1;
        }

        else if (maotype == MaoType.BOTTOM_FULL)
        {
            widget.topAnchor.absolute = height - ScreenData.Instance().DIFF_BOTTOM;
            widget.topAnchor.relative = 0;
            widget.bottomAnchor.absolute = 0 - ScreenData.Instance().DIFF_BOTTOM;
            widget.bottomAnchor.relative = 0;
            widget.leftAnchor.absolute = 0 - ScreenData.Instance().DIFF_LEFT;
            widget.leftAnchor.relative = 0;
            widget.rightAnchor.absolute = ScreenData.Instance().DIFF_RIGHT;
            widget.rightAnchor.relative = 1;
        }
        else if (maotype == MaoType.LEFT_FULL)
        {

            // Full height, with a box of the given width pinned to the left edge.
            widget.topAnchor.absolute = ScreenData.Instance().DIFF_TOP;
            widget.topAnchor.relative = 1;

            widget.bottomAnchor.absolute = -ScreenData.Instance().DIFF_BOTTOM;
            widget.bottomAnchor.relative = 0;

            widget.leftAnchor.absolute = -ScreenData.Instance().DIFF_LEFT;
            widget.leftAnchor.relative = 0;
            widget.rightAnchor.absolute = width - ScreenData.Instance().DIFF_LEFT;
            widget.rightAnchor.relative = 0;
        }
        else if (maotype == MaoType.RIGHT_FULL)
        {
            widget.topAnchor.absolute = ScreenData.Instance().DIFF_TOP;
            widget.topAnchor.relative = 1;

            widget.bottomAnchor.absolute = -ScreenData.Instance().DIFF_BOTTOM;
            widget.bottomAnchor.relative = 0;

            widget.leftAnchor.absolute = -width + ScreenData.Instance().DIFF_RIGHT;
            widget.leftAnchor.relative = 1;
            widget.rightAnchor.absolute = ScreenData.Instance().DIFF_RIGHT;
            widget.rightAnchor.relative = 1;
        }
        else if (maotype == MaoType.LEFT)
        {
            Debug.LogError("widget.name" + widget.name);
            // Only the horizontal anchors are set here and in the RIGHT case, so the top and
            // bottom anchors keep whatever values the widget already had.
            widget.leftAnchor.absolute = -ScreenData.Instance().DIFF_LEFT;
            widget.leftAnchor.relative = 0;
            widget.rightAnchor.absolute = width - ScreenData.Instance().DIFF_LEFT;
            widget.rightAnchor.relative = 0;
        }
        else if (maotype == MaoType.RIGHT)
        {
            widget.leftAnchor.absolute = -width + ScreenData.Instance().DIFF_RIGHT;
            widget.leftAnchor.relative = 1;
            widget.rightAnchor.absolute = ScreenData.Instance().DIFF_RIGHT;
            widget.rightAnchor.relative = 1;
        }

    }




}
