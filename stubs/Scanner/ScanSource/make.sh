#!/usr/bin/env bash
# Makes the stand-in scanners' invoice images (plain sample sheets, no real invoice) from the text
# files of their fields, with ImageMagick. Run once by hand; the images are kept in the repository.
set -euo pipefail
cd "$(dirname "$0")"
font=/usr/share/fonts/truetype/wqy/wqy-microhei.ttc
for txt in invoice*.txt; do
  declare -A f=()
  while IFS='=' read -r k v; do [ -n "$k" ] && f[$k]=$v; done < <(grep '=' "$txt")
  convert -size 1200x700 xc:white -fill none -stroke '#8b4513' -strokewidth 2 -draw 'rectangle 20 20 1180 680' \
    -draw 'line 20 120 1180 120' -draw 'line 20 300 1180 300' -draw 'line 600 120 600 300' -draw 'line 20 520 1180 520' \
    -stroke none -fill '#8b4513' -font "$font" \
    -pointsize 34 -annotate +380+75 '增值税专用发票（样张）' \
    -pointsize 20 -annotate +40+60 "发票代码 ${f[FPDM]}" -annotate +900+60 "No ${f[FPHM]}" \
    -annotate +900+100 "开票日期 20${f[KPRQ]:0:2}-${f[KPRQ]:2:2}-${f[KPRQ]:4:2}" \
    -annotate +40+160 '购买方' -annotate +40+200 "纳税人识别号 ${f[GFSBH]}" \
    -annotate +620+160 '密码区' \
    -fill black -font "$font" -annotate +620+190 "${f[MW1]}" -annotate +620+220 "${f[MW2]}" \
    -annotate +620+250 "${f[MW3]}" -annotate +620+280 "${f[MW4]}" \
    -fill '#8b4513' -annotate +40+350 '货物或应税劳务名称    规格    数量    单价' \
    -annotate +40+480 "合计    金额 ¥${f[JE]}    税额 ¥${f[SE]}" \
    -annotate +40+570 '销售方' -annotate +40+610 "纳税人识别号 ${f[XFSBH]}" \
    -type Grayscale -depth 8 "${txt%.txt}.png"
done
